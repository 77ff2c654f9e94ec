/*
 * Moves the player sideways from touch or keyboard input and faces it by mirroring localScale.x.
 * It also reacts to tagged triggers: coins, the goal, deadly borders and blocks, and side-jump
 * blocks. FixedUpdate runs in one of two modes. In flying mode (isFlying) the body is pushed at a
 * fixed sideways speed until it lands on its right-side check or any input arrives. In normal mode
 * h is read from input, the overlap checks are refreshed, and x velocity is set to h * moveSpeed
 * while y is kept. Side-jump blocks snap the player to the block, rotate the child "Sprite" and
 * switch on flying mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class Movement2D : MonoBehaviour {

    public float moveSpeed = 2.5f;

    public bool righted;  //ground 여부
    public Transform rightcheck;  //땅에 있는지 체크
    public float rightRadius = 0.025f;

    public bool lefted;  //ground 여부
    public Transform leftcheck;  //땅에 있는지 체크
    public float leftRadius = 0.025f;

    public bool lGrounded;  //ground 여부
    public Transform lGroundcheck;  //땅에 있는지 체크
    public bool rGrounded;  //ground 여부
    public Transform rGroundcheck;  //땅에 있는지 체크
    public bool grounded;  //ground 여부
    public Transform groundcheck;  //땅에 있는지 체크
    public float groundRadiusL = 0.025f;  //lGround 반경
    public float groundRadiusR = 0.025f;  //rGround 반경
    public float groundRadius = 0.025f;

    public bool up;  //ground 여부
    public Transform upcheck;  //땅에 있는지 체크
    public float upRadius = 0.025f;

    public LayerMask ground;

    float velY;  //VelocityY
    /// <summary>
    /// Horizontal input: ±1.2 from a touch, or the -1..1 Horizontal axis; zero means no sideways
    /// push.
    /// </summary>
    float h;  
    public bool dirRight;  //ball direction
    
    /// <summary>
    /// Half the screen width in pixels; subtracting it from a touch x gives the offset from screen
    /// centre.
    /// </summary>
    float _halfWidth;

    public bool facingRight;  //Which Direction?
    public bool dead;
    public bool nextlevel;

    public bool isFlying;
    public bool isJumpFlying;
    public bool isJumped;
    public bool isBroken;

    public void Awake() {    
        _halfWidth = Screen.width * 0.5f;
        // Toggles facingRight once and mirrors the scale at start when dirRight is false.
        if ( dirRight == false) { Flip(); }  //초기화할 때 Flip
        h = 0;
    }

    void Update() {
    }

    /// <summary>
    /// The facing check at the top uses h from the previous step, so the facing catches up with the
    /// input one physics step later.
    /// </summary>
    void FixedUpdate() {  //frame Rate 고정
        //방향키 누른 편으로 사물이 Flip되게 하는 것
        if (h > 0 && !facingRight) { Flip(); }
        else if (h < 0 && facingRight) { Flip(); }

        // In flying mode any touch or horizontal axis input ends flying at once; otherwise the
        // body keeps being pushed until it lands.
        if (isFlying == true)  {
            /************* Android ***************/
            if (Input.touchCount > 0 || Input.GetAxis("Horizontal") != 0) {
                //Touch Input Exist   OR   Ketboard Input Key In
                isFlying = false;
            } else {
                righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);  //Dist내에 ground가 있으면 grounded == true
                velY = GetComponent<Rigidbody2D>().velocity.y;

                // Landing counts only when the right check touches ground while the body is not
                // rising, so passing ground on the way up does not stop the flight.
                if (righted == true && velY <= 0) {
                    //right 와 충돌할 때 Velocity가 0이 되는 것
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                    isFlying = false;
                } else if (facingRight) {
                    // Velocity is overwritten every step, so gravity never builds up. The body
                    // moves 10 units/s toward its facing with a steady upward drift of 1 unit/s.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(10f, 1f);
                } else {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-10f, 1f);
                }
            }
            /*************************************/
        } else {
            if (Input.touchCount > 0) {     // if there is User's Touch Input   0번 손가락 touch 여부?
                // Example: screen width 1080 gives a _halfWidth of 540; a touch at x=800 gives _tX
                // = 260. With localPosition.x = 2, 258 > 0, so h = 1.2. The pixel offset is
                // compared directly with the local position.
                float _tX = Input.GetTouch(0).position.x - _halfWidth;
                if (_tX - transform.localPosition.x > 0) {
                    h = 1.2f;
                }
                else if (_tX - transform.localPosition.x < 0) {
                    h = -1.2f;
                }
                else {
                    // Zero only on an exact match, so almost any touch moves the player.
                    h = 0f;
                }
            } else {
                // Without a touch, input falls back to the Horizontal axis.
                h = Input.GetAxis("Horizontal");
            }

            righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);  //Dist내에 ground가 있으면 grounded == true
            lefted = Physics2D.OverlapCircle(leftcheck.position, leftRadius, ground);  //Dist내에 ground가 있으면 grounded == true
            up = Physics2D.OverlapCircle(upcheck.position, upRadius, ground);   //Dist내에 ground가 있으면 grounded == true
            grounded = Physics2D.OverlapCircle(groundcheck.position, groundRadius, ground);  //Dist내에 ground가 있으면 grounded == true
            velY = GetComponent<Rigidbody2D>().velocity.y;

            // While jump-flying, a right-facing player is flipped to face left and its sprite
            // turned -90° on z. After the flip facingRight is false, so this runs once per entry.
            if (isJumpFlying) {
                if (facingRight) {
                    Flip();
                    transform.FindChild("Sprite").Rotate(0f, 0f, -90f);
                }
                GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
                // At the apex (y velocity no longer positive), control passes to flying mode,
                // which carries the body sideways from the next step.
                if (GetComponent<Rigidbody2D>().velocity.y <= 0f) {
                    isJumpFlying = false;
                    isFlying = true;
                }
            } else {
                // Each normal step resets the sprite rotation, undoing the turns made by side-jump
                // blocks and jump-flying.
                transform.FindChild("Sprite").rotation = Quaternion.identity;
                GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed, GetComponent<Rigidbody2D>().velocity.y);  //좌우로 이동하는 시늉만 함.
            }
        }
    }

    /// <summary>
    /// Negating localScale.x mirrors the whole object, children included, so facingRight must stay
    /// in step with the sign of the scale.
    /// </summary>
    void Flip() {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        this.transform.localScale = theScale;
    }

    void OnTriggerExit2D(Collider2D other) {
        //접촉되었던 것이 빗겨간다면,
    }

    void OnTriggerStay2D(Collider2D other) {
    }

    void OnCollisionEnter2D(Collision2D coll) {
    }

    void OnTriggerEnter2D(Collider2D other) {
        switch (other.tag) {
        case "Coin":
            //Coin Sound
            other.gameObject.GetComponent<FadeObjectController>().isFade = true;
            other.GetComponent<Collider2D>().enabled = false;
            CSData.calculateCoin(true, 10);
            GameObject.Find("DataManager").SendMessage("updateData");
            CSData.playSound("snd_getCoin", 1.0f);
            CSData.eatenItem.Add(other.name);
            break;
        case "nextlevel":
            other.GetComponent<Collider2D>().enabled = false;
            CSData.eatenItem.Add(other.name);
            // At the goal the collected-item list is replaced by a new empty list.
            CSData.eatenItem = null;
            CSData.eatenItem = new List<string>();
            GameObject.Find("Buttons").SetActive(false);
            other.GetComponent<CircleCollider2D>().enabled = false;
            // Below lastStage, the stage is cleared. Example: with nextlevel 4 and a saved
            // PlayStage of 3, nextlevel becomes 5 and PlayStage is saved as 5. A higher saved
            // value is never lowered.
            if (CSData.nextlevel < CSData.lastStage) {
                // Disabling takes effect at once, stopping further FixedUpdate calls before the
                // queued Destroy calls run. Removing the jump scripts and Rigidbody2D freezes the
                // player at the goal.
                transform.GetComponent<Movement2D>().enabled = false;
                Destroy(transform.GetComponent<Movement2D>());
                Destroy(transform.GetComponent<Jump2D>());
                Destroy(transform.GetComponent<JumpPlat2D>());
                Destroy(transform.GetComponent<Rigidbody2D>());                                             
                other.GetComponent<FadeObjectController>().isFade = true;
                CSData.playSound("snd_goal", 1.0f);
                if(CSData.nextlevel % 2 == 0)
                {
                    CSData.nextlevel++;

                    if (SecurityPlayerPrefs.GetInt("PlayStage", 1) < CSData.nextlevel) {
                        SecurityPlayerPrefs.SetInt("PlayStage", CSData.nextlevel);
                    }
                    GameObject.Find("SuccessCamera").transform.FindChild("Success").gameObject.SetActive(true);
                }else
                {
                    CSData.nextlevel++;
                    if (SecurityPlayerPrefs.GetInt("PlayStage", 1) < CSData.nextlevel)
                    {
                        SecurityPlayerPrefs.SetInt("PlayStage", CSData.nextlevel);
                    }
                    GameObject.Find("SuccessCamera").transform.FindChild("Success").gameObject.SetActive(true);
                }
                
            } else {
                // On the last stage the saved stage is raised if needed, nextlevel returns to 1
                // and the "03_opening" scene is loaded.
                if (SecurityPlayerPrefs.GetInt("PlayStage", 0) < CSData.nextlevel) {
                    SecurityPlayerPrefs.SetInt("PlayStage", CSData.nextlevel);
                }
                CSData.nextlevel = 1;
                Application.LoadLevel("03_opening");
                GameObject.FindWithTag("MainCamera").BroadcastMessage("ChangeType", SendMessageOptions.DontRequireReceiver);
            }
            break;

        case "Border":
            // The dead flag makes repeated trigger entries during one life cost a single heart.
            if (!dead ) {
                dead = true;
                GameObject.Find("DataManager").SendMessage("isHeartFreeState");
                // A heart is taken only when indexHeartFree is below zero after DataManager
                // handles "isHeartFreeState".
                if (GameObject.Find("DataManager").GetComponent<DataManager>().indexHeartFree < 0)
                {
                    SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 0) - 1);
                    GameObject.Find("DataManager").SendMessage("updateData");
                    // Example: maxHeart 5, heart 3 after the loss, chargeUnitTime 600, timeValue
                    // 100 gives (5-3)*600-100 = 1100.
                    CSData.timeValue = ((SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART) - SecurityPlayerPrefs.GetInt("heart", 0))*CSData.chargeUnitTime) - CSData.timeValue;
                    Log.Write(string.Format("[Die]heart:{0}", SecurityPlayerPrefs.GetInt("heart", 0)));
                }
                // If hearts remain, this script stops, the object named "Stage" plus nextlevel is
                // destroyed and LevelController.init restarts the level; otherwise the game exits
                // through Buttons.
                if (SecurityPlayerPrefs.GetInt("heart", 0) > 0){
                    transform.GetComponent<Movement2D>().enabled = false;
                    Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);
                    GameObject.Find("LevelManager").GetComponent<LevelController>().init();
                }else {
                    GameObject.Find("Buttons").SendMessage("OnExitGame");
                }
            }
            break;

        case "BlockT":
            if (!dead) {
                dead = true;
                GameObject.Find("DataManager").SendMessage("isHeartFreeState");
                if (GameObject.Find("DataManager").GetComponent<DataManager>().indexHeartFree < 0) {
                    SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 0) - 1);
                    GameObject.Find("DataManager").SendMessage("updateData");
                    CSData.timeValue = ((SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART) - SecurityPlayerPrefs.GetInt("heart", 0)) * CSData.chargeUnitTime) - CSData.timeValue;
                    Log.Write(string.Format("[Die]heart:{0}", SecurityPlayerPrefs.GetInt("heart", 0)));
                }
                if (SecurityPlayerPrefs.GetInt("heart", 0) > 0){
                    transform.GetComponent<Movement2D>().enabled = false;
                    // Unlike "Border", a "BlockT" death also removes the jump scripts and
                    // Rigidbody2D before the restart.
                    Destroy(transform.GetComponent<Jump2D>());
                    Destroy(transform.GetComponent<JumpPlat2D>());
                    Destroy(transform.GetComponent<Rigidbody2D>());
                    Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);
                    GameObject.Find("LevelManager").GetComponent<LevelController>().init();
                }else {
                    GameObject.Find("Buttons").SendMessage("OnExitGame");
                }
            }
            break;
        case "BlockLJ":
            // Trace: facing left, Flip makes facingRight true, so the sprite turns (0,-180,-90)
            // and flips back. Facing right, the flip leaves it left, so it turns (0,180,-90).
            // Either way the player ends facing left, snapped 0.3 below the block.
            Flip();
            h = 0.0f;
            // Disabling the block's collider lets each side-jump block fire once.
            other.GetComponent<Collider2D>().enabled = false;
            transform.position = other.transform.position - new Vector3(0.0f, 0.3f, 0.0f);
            GetComponent<Animator>().enabled = true;

            if (facingRight) {
                transform.FindChild("Sprite").Rotate(0f, -180f, -90f);
                Flip();
            } else {
                transform.FindChild("Sprite").Rotate(0f, 180f, -90f);
            }
            // h was zeroed so the facing check at the top of FixedUpdate does not undo the new
            // facing before flying begins.
            isFlying = true;
            break;
        case "BlockRJ":
            h = 0;
            other.GetComponent<Collider2D>().enabled = false;
            // Subtracting a negative offset puts the player above the block: 0.3 on even nextlevel
            // values, 0.4 on odd ones. Both branches below leave the player facing right with the
            // sprite turned -90° on z.
            if (CSData.nextlevel % 2 == 0) {
                transform.position = other.transform.position - new Vector3(0.0f, -0.3f, 0.0f);
            } else {
                transform.position = other.transform.position - new Vector3(0.0f, -0.4f, 0.0f);
            }
            GetComponent<Animator>().enabled = true;

            if (!facingRight) {
                transform.FindChild("Sprite").Rotate(0f, 0f, -90f);
                Flip();
            } else {
                transform.FindChild("Sprite").Rotate(0f, 0f, -90f);
            }
            isFlying = true;
            break;
        }
    }

    /// <summary>
    /// Loads the "04_game" scene by name.
    /// </summary>
    public void LoadLevel() {
        Application.LoadLevel("04_game");
    }
}
