/*
 * Moves a 2D player body each physics step in one of three modes: a spring launch while isSPBing
 * is set, a wall cling or slide while isFlying is set, and normal running driven by the first
 * touch or the Horizontal axis. Small overlap circles at child check points, tested against the
 * ground mask, detect nearby colliders, and a collider tagged BlockT ends the run through a death
 * path chosen by CSData.currScene and CSData.gameMode. Clings start in the touchBlockLJ and
 * touchBlockRJ coroutines, which disable the touched block, and end in initMovement, which
 * re-enables those blocks and decides whether to jump. Trigger entries handle button zones,
 * double-jump pickups, coins, the goal and the level border. State is shared with other objects
 * through static CSData fields, SecurityPlayerPrefs keys, and SendMessage calls on this object and
 * named scene objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlayerMovement : MonoBehaviour {

    //스킬효과가 없어지는 곳 2곳. 
    //충돌타일 이탈 후, initMovement()에서

    public float moveSpeed = 2.5f;
    /// <summary>
    /// Holds the collider, if any, found by the right-side overlap circle; its tag is read
    /// afterwards, so it keeps the collider rather than a bool.
    /// </summary>
    public Collider2D righted;
    public Transform rightcheck;
    public float rightRadius = 0.025f;
    /// <summary>
    /// Receives a Collider2D through the implicit bool conversion on Unity objects, so it is true
    /// only when the left-side circle overlaps something on the ground mask.
    /// </summary>
    public bool lefted;
    public Transform leftcheck;
    public float leftRadius = 0.025f;
    public bool lGrounded;
    public Transform lGroundcheck;
    public bool rGrounded;
    public Transform rGroundcheck;
    /// <summary>
    /// Set the same way as lefted from the circle under the feet on every normal-mode step;
    /// initMovement runs its own ground check instead of reading this field.
    /// </summary>
    public bool grounded;
    public Transform groundcheck;
    /// <summary>
    /// Collider found by the circle above the player; during a spring launch, a hit while not
    /// rising ends the launch.
    /// </summary>
    public Collider2D up;
    public Transform upcheck;
    /// <summary>
    /// Layer mask used by every overlap check in this class, so anything outside it is never seen
    /// as a wall, ceiling, floor or spike.
    /// </summary>
    public LayerMask ground;
    public float groundRadiusL = 0.025f;
    public float groundRadiusR = 0.025f;
    public float groundRadius = 0.025f;
    public float upRadius = 0.025f;
    /// <summary>
    /// Local position saved when a ButtonZone trigger is entered; Update compares the player's x
    /// against it with a margin of one unit.
    /// </summary>
    public Vector3 orgPosition = Vector3.zero;

    /// <summary>
    /// Vertical velocity sampled before the spring, cling and normal-mode checks so each decision
    /// in one step uses the same value.
    /// </summary>
    private float velY;
    /// <summary>
    /// Horizontal factor: normal-mode x velocity is h * moveSpeed * offset_move, and its sign
    /// decides Flip at the top of FixedUpdate.
    /// </summary>
    private float h;
    /// <summary>
    /// Read only in Awake, where false makes one Flip so the player starts facing the other way.
    /// </summary>
    public bool dirRight;

    /// <summary>
    /// Half the screen width in pixels, fixed in Awake; subtracting it from a touch's x gives the
    /// signed distance from the screen centre.
    /// </summary>
    private float _halfWidth;

    /// <summary>
    /// Only Flip changes this, always together with negating localScale.x, so the flag and the
    /// mirrored scale stay in step.
    /// </summary>
    public bool facingRight;
    /// <summary>
    /// While true, FixedUpdate does nothing; setDieByTrap acts only when it is true and clears it,
    /// so each death is charged once.
    /// </summary>
    public bool dead;
    public bool nextlevel;
    /// <summary>
    /// Spring launch mode; initSPBMovement clears it when the launch ends.
    /// </summary>
    public bool isSPBing;
    /// <summary>
    /// Cling mode, set after the delay in the touchBlock coroutines or when a jump-fly stops
    /// rising, and cleared by initMovement.
    /// </summary>
    public bool isFlying;
    /// <summary>
    /// Makes each normal-mode step rotate the sprite, drop gravity to zero, and hand over to cling
    /// mode once vertical speed is zero or lower.
    /// </summary>
    public bool isJumpFlying;
    public bool isJumped;
    public bool isJump2;
    public bool isBroken;
    /// <summary>
    /// While true, normal mode stops writing velocity, so the force from runDoubleTouchProcess is
    /// not overwritten; isReachedTargetPointX clears it.
    /// </summary>
    public bool isDoubleJump;
    /// <summary>
    /// Pending jump request set by setJump and consumed only by the airborne release branch of
    /// initMovement.
    /// </summary>
    public bool jump;
    /// <summary>
    /// While true, the facing flip at the top of FixedUpdate is skipped; InputDelay sets it and its
    /// coroutine clears it.
    /// </summary>
    public bool isStopInput;

    /// <summary>
    /// Signed pixel distance of the first touch from the screen centre, recomputed on every touch
    /// step.
    /// </summary>
    private float _deltaPosX;
    /// <summary>
    /// Speed multiplier: 30 when steering by touch, 1 with the Horizontal axis; in the store scene
    /// neither branch runs, so it keeps its last value.
    /// </summary>
    private float offset_move;
    /// <summary>
    /// Reset to zero on every normal step and then added to vertical velocity, so that add leaves
    /// vertical speed as it is.
    /// </summary>
    private float offset_moveY;
    /// <summary>
    /// Set when any eatenItem entry contains BloodA; it chooses CZ[2] or CZ[3] instead of CZ[0] or
    /// CZ[1].
    /// </summary>
    private bool isBloodA;
    public bool IsButtonZone;

    /// <summary>
    /// Sprite table indexed 0 to 3, so it needs at least four entries: 0 and 1 are used without a
    /// BloodA entry, 2 and 3 with one, and 1 and 3 are set when a cling starts.
    /// </summary>
    public Sprite[] CZ;

    public void Awake()
    {
        // Screen.width is in pixels, so _halfWidth is in the same units as touch positions.
        _halfWidth = Screen.width * 0.5f;
        if (!dirRight)
        {
            // Flip toggles facingRight and negates scale x, so the starting direction depends on
            // both dirRight and the facingRight value set in the inspector.
            Flip();
        }
        h = 0f;
    }

    private void Update()
    {
        // Pairs with the ButtonZone trigger case: once the player moves more than one unit in x
        // from where it entered, the flag clears and the button is shown again. Entering at x = 2,
        // reaching 3.1 shows the button, while 2.9 does not.
        if (IsButtonZone)
        {
            if (orgPosition.x + 1f < transform.localPosition.x || orgPosition.x - 1f > transform.localPosition.x)
            {
                IsButtonZone = false;
                GameObject.Find("HotweenManager").SendMessage("ShowButton");
            }
        }
    }

    /// <summary>
    /// Chooses one mode per physics step: spring launch first, then cling, then normal movement.
    /// Because of this order, a spring launch takes priority even if isFlying is also set.
    /// </summary>
    void FixedUpdate()
    {
        if (!dead)
        {
            if (!isStopInput)
            {
                // Zero h keeps the current facing; only a sign change against facingRight flips
                // the sprite.
                if (h > 0 && !facingRight) Flip();
                else if (h < 0 && facingRight) Flip();   
            }

            //스프링임.
            if (isSPBing)
            {
                // The circle above the player is checked only in spring mode here; normal mode
                // rechecks it further down.
                up = Physics2D.OverlapCircle(upcheck.position, upRadius, ground);
                velY = this.GetComponent<Rigidbody2D>().velocity.y;

                // The launch ends only when something overhead is found while the body is no
                // longer rising, so passing a ceiling on the way up does not stop it.
                if (up && velY <= 0)
                {
                    initSPBMovement(up);
                }
                else
                {
                    // Until the launch ends, the hero rises at 14.
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 14f);
                }
            }
            //발판옆이라서 발판만 딛고있는 상황임.
            else if (isFlying)
            {
                //움직이는 입력이 인식되면 락상태가 풀려야 함.
                if (Input.touchCount > 0 || Input.GetAxis("Horizontal") != 0)
                {
                    // In the store scene, input never breaks the cling, so the player stays locked
                    // until a collider to the right is met while not rising.
                    if (CSData.currScene != SceneName.MAP_STORE)
                    {
                        // Passing null takes the no-block path of initMovement, which nudges the
                        // player up and may jump.
                        initMovement(null);
                    }
                }
                else
                {
                    // Without input, the cling ends when the right-side circle finds a collider
                    // while vertical speed is zero or below; that collider then decides between
                    // death and release.
                    righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);
                    velY = this.GetComponent<Rigidbody2D>().velocity.y;
                    if (righted && velY <= 0)
                    {
                        initMovement(righted);
                    }
                    else
                    {
                        // Gravity was set to zero when the cling started, so this writes a level
                        // slide at 7 units per second toward the facing side with no vertical
                        // speed.
                        if (facingRight)
                        {
                            this.GetComponent<Rigidbody2D>().velocity = new Vector2(7f, 0);
                        }
                        else
                        {
                            this.GetComponent<Rigidbody2D>().velocity = new Vector2(-7f, 0);
                        }
                    }
                }
            }
            //일반 움직임.
            else
            {
                offset_moveY = 0;

                // Touch steering uses only the first touch; keyboard steering below runs only when
                // no finger is down.
                if (Input.touchCount > 0)
                {
                    //터치시. 수평 위치 값 보정.
                    if (CSData.currScene != SceneName.MAP_STORE)
                    {
                        // The multiplier of 30 makes the tiny touch-driven h values give usable
                        // speeds, as the example at the h assignment shows.
                        offset_move = 30;

                        // The sign of _deltaPosX minus the player's local x picks the steering
                        // direction; equal values take the braking branch.
                        _deltaPosX = Input.GetTouch(0).position.x - _halfWidth;

                        //moveSpeed가 높으면 이동속도가 빨라져서 양쪽 벽에 부딪혔을때 떨리는 문제가 있음
                        //그래서 velocity.x = 0으로 토글 시킴.
                        if (isJump2)
                        {
                            // In the isJump2 branch, h grows by 0.05 per second of step time
                            // toward a cap of 1.4 in either direction; at the cap, x speed is
                            // zeroed for that step and h is clamped.
                            moveSpeed = 3;
                            if (_deltaPosX - this.transform.localPosition.x > 0)
                            {
                                if (h >= 1.4)
                                {
                                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, this.GetComponent<Rigidbody2D>().velocity.y);
                                    h = 1.4f;
                                }
                                else
                                {
                                    // Time.deltaTime inside FixedUpdate is the fixed step, so with
                                    // a 0.02 s step h rises by 0.001 per step.
                                    h += 0.05f * Time.deltaTime;
                                }
                            }
                            else if (_deltaPosX - this.transform.localPosition.x < 0)
                            {
                                if (h <= -1.4)
                                {
                                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, this.GetComponent<Rigidbody2D>().velocity.y);
                                    h = -1.4f;
                                }
                                else
                                {
                                    h -= 0.05f * Time.deltaTime;
                                }
                            }
                            else
                            {
                                // With moveSpeed at zero, the velocity written below has zero x
                                // whatever h holds, while h is moved toward zero by one step time
                                // per call.
                                moveSpeed = 0;
                                if (h > 0f)
                                {
                                    h -= Time.deltaTime;
                                }
                                else if (h < 0f)
                                {
                                    h += Time.deltaTime;
                                }
                                else
                                {
                                    h = 0f;
                                }
                            }
                        }
                        else
                        {
                            // Outside isJump2, a fall faster than 6 units per second lowers the
                            // run speed from 70 to 50.
                            if (GetComponent<Rigidbody2D>().velocity.y < -6f)
                            {
                                moveSpeed = 50f;
                            }
                            else
                            {
                                moveSpeed = 70;
                            }

                            if (_deltaPosX - this.transform.localPosition.x > 0)
                            {
                                if (h >= 3)
                                {
                                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, this.GetComponent<Rigidbody2D>().velocity.y);
                                    h = 3f;
                                }
                                else
                                {
                                    // Here h is assigned rather than added, so each step gives the
                                    // same value. With a 0.02 s step, h is 0.001 and x velocity is
                                    // 0.001 * 70 * 30 = 2.1, or 1.5 when moveSpeed is 50.
                                    h = 0.05f * Time.deltaTime;
                                }
                            }
                            else if (_deltaPosX - this.transform.localPosition.x < 0)
                            {
								if(h <= -3)
                                {
                                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, this.GetComponent<Rigidbody2D>().velocity.y);
                                    h = -3f;
								}
								else
                                {
                                    // This is the mirror of the rightward case: with a 0.02 s
                                    // step, h is -0.001 and x velocity is -2.1.
                                    h = -0.05f * Time.deltaTime;
                                }
                            }
                            else
                            {
                                moveSpeed = 0;
                                if (h > 0f)
                                {
                                    h -= Time.deltaTime;
                                }
                                else if (h < 0f)
                                {
                                    h += Time.deltaTime;
                                }
                                else
                                {
                                    h = 0f;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (CSData.currScene != SceneName.MAP_STORE)
                    {
                        // The axis gives h in the range -1 to 1 with a multiplier of 1, so speed
                        // comes from moveSpeed. That field keeps its inspector value of 2.5 until
                        // a touch branch changes it, and then keeps whatever that branch last set.
                        h = Input.GetAxis("Horizontal");
                        offset_move = 1;
                    }
                }

                // These checks run on every normal step; righted is queried again below, just
                // before it is used.
                righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);
                lefted = Physics2D.OverlapCircle(leftcheck.position, leftRadius, ground);
                up = Physics2D.OverlapCircle(upcheck.position, upRadius, ground);

                grounded = Physics2D.OverlapCircle(groundcheck.position, groundRadius, ground);

                velY = this.GetComponent<Rigidbody2D>().velocity.y;

                // While jump-flying, the player is turned to face left, gravity is removed, and
                // vertical speed is left untouched until it reaches zero.
                if (isJumpFlying)
                {
                    if (facingRight)
                    {
                        Flip();
                    }
                    // Rotate is relative, so each step spent in this branch turns the sprite
                    // another -90 degrees.
                    transform.FindChild("Sprite").Rotate(0f, 0f, -90f);

                    this.GetComponent<Rigidbody2D>().gravityScale = 0;
                    this.GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed * offset_move, this.GetComponent<Rigidbody2D>().velocity.y);

                    // Once the rise stops, control moves to cling mode on the next step, where the
                    // 7 unit slide or a collider to the right takes over.
                    if (this.GetComponent<Rigidbody2D>().velocity.y <= 0)
                    {
                        isJumpFlying = false;
                        isFlying = true;
                    }
                }
                else
                {
                    righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);

                    // Only a collider to the right is tested for spikes here, and only while the
                    // player is not jump-flying.
                    if (righted != null)
                    {
                        if (righted.tag.Equals("BlockT"))
                        {
                            if (!dead)
                            {
                                // In shared maps a heart is spent at once. The level restarts if
                                // the ad count has reached its maximum or more than one heart was
                                // left before spending; otherwise the game-over window opens. For
                                // example, 2 hearts become 1 and the level restarts, while 1 heart
                                // becomes 0 and the window shows.
                                if (CSData.currScene == SceneName.MAP_SHARE)
                                {
                                    CSData.dieCountOnStage++;
                                    gameObject.GetComponent<PlayerMovement>().dead = true;

                                    if (SecurityPlayerPrefs.GetInt("ADCount", 0) >= CSData.MAXADCOUNT || SecurityPlayerPrefs.GetInt("heart", 5) > 1)
                                    {
                                        SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
                                        GameObject.Find("DataManager").SendMessage("updateData");
                                        GameObject.Find("Stage").GetComponent<MapEditorStageController>().RestartGame();
                                    }
                                    else
                                    {
                                        SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
                                        GameObject.Find("DataManager").SendMessage("updateData");

                                        // A time scale of zero stops physics steps, so this branch
                                        // stays frozen until something else restores the time
                                        // scale.
                                        Time.timeScale = 0f;
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow").gameObject.SetActive(true);
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star01").gameObject.SetActive(false);
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star02").gameObject.SetActive(false);
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star03").gameObject.SetActive(false);

                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ResultTitle").GetComponent<UILabel>().text = "Game Over";
                                        // The custom format "( #,### )" turns 1234 into "( 1,234
                                        // )" but prints no digits for 0, so zero is handled
                                        // separately; LikeCount uses the same check for "#,###".
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/PlayCount/Count").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.PlayCount > 0 ? CSData.selectedCustomMapItem.PlayCount.ToString("( #,### )") : "( 0 )";
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/LikeCount/Count").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.LikeCount > 0 ? CSData.selectedCustomMapItem.LikeCount.ToString("#,###") : "0";
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/MapNameLabel").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.MapName;
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ByNameLabel").GetComponent<UILabel>().text = string.Format("by {0}", CSData.selectedCustomMapItem.Creator);

                                        // The replay button sprite depends only on whether the ad
                                        // loader reports ready at this moment.
                                        if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
                                        {
                                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay2";
                                        }
                                        else
                                        {
                                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay3";
                                        }
                                    }   
                                }

                                //직접 만든 맵 테스트 플레이인 경우 Die 상황시 재시작
                                else if (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY)
                                {
                                    // Test play of a map being edited restarts at once and spends
                                    // no hearts.
                                    gameObject.GetComponent<PlayerMovement>().dead = true;
                                    GameObject.Find("Stage").GetComponent<MapEditorStageController>().RestartGame();
                                }
                                else
                                {
                                    CSData.dieCountOnStage++;
                                    gameObject.GetComponent<PlayerMovement>().dead = true;
                                    // dead stays true, so a later call to setDieByTrap, which acts
                                    // only when dead is set, can still charge this death.
                                    gameObject.SendMessage("showGhost");
                                }
                            }
                        }
                        else
                        {
                            // Unless a spike was hit, speed is written only when no double-jump
                            // dash is running, so the dash keeps its added force.
                            if (!isDoubleJump)
                            {
                                // Vertical speed is kept because offset_moveY is zero, so only x
                                // is steered here.
                                this.GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed * offset_move, this.GetComponent<Rigidbody2D>().velocity.y + offset_moveY);
                            }
                        }
                    }
                    else
                    {
                        if (!isDoubleJump)
                        {
                            this.GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed * offset_move, this.GetComponent<Rigidbody2D>().velocity.y + offset_moveY);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls once per frame until the player's local x reaches the target on the facing side, then
    /// clears isDoubleJump so normal steering resumes. facingRight is read on every pass, so a flip
    /// mid-dash changes which comparison applies, and the loop keeps running until the target is
    /// passed.
    /// </summary>
    private IEnumerator isReachedTargetPointX(float targetPositionX)
    {
        while (true)
        {
            if (facingRight)
            {
                if (this.transform.localPosition.x >= targetPositionX)
                {
                    isDoubleJump = false;
                    break;
                }
            }
            else
            {
                if (this.transform.localPosition.x <= targetPositionX)
                {
                    isDoubleJump = false;
                    break;
                }
            }

            yield return null;
        }
        yield return true;
    }

    /// <summary>
    /// Ends a wall cling or slide. Restores gravity, re-enables every wall block's collider so it
    /// can be grabbed again, restores the normal sprite, then decides what happens next. The block
    /// is null when the player broke the cling with input.
    /// </summary>
    private void initMovement(Collider2D block)
    {
        isFlying = false;

        this.GetComponent<Rigidbody2D>().gravityScale = 1;

        if (GameObject.FindGameObjectsWithTag("BlockLJ").Length > 0)
        {
            var list = GameObject.FindGameObjectsWithTag("BlockLJ");

            foreach (var item in list)
            {
                item.GetComponent<Collider2D>().enabled = true;
            }
        }

        if (GameObject.FindGameObjectsWithTag("BlockRJ").Length > 0)
        {
            var list = GameObject.FindGameObjectsWithTag("BlockRJ");

            foreach (var item in list)
            {
                item.GetComponent<Collider2D>().enabled = true;
            }
        }

        // Any entry containing the substring BloodA counts, whatever else the entry name holds.
        for(int i = 0; i < CSData.eatenItem.Count; i++)
        {
            if(CSData.eatenItem[i].Contains("BloodA"))
            {
                // isBloodA is reset when the pickup is used (runDoubleTouchProcess), so the
                // alternate sprites show only while one is held.
                isBloodA = true;
                break;
            }
        }

        if(isBloodA)
        {
            // CZ[2] and CZ[0] are the non-cling sprites, undoing the CZ[1] or CZ[3] set when the
            // cling started.
            transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[2];
        }
        else
        {
            transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[0];
        }


        // A non-null block means the cling ended by reaching a collider while not rising; null
        // means input broke the cling.
        if (block != null)
        {
            if(block.tag.Equals("BlockT"))
            {
                if (!dead)
                {
                    // This repeats the spike death rules from FixedUpdate. Normal and challenge
                    // play spend their heart or life in setDieByTrap, after the ghost.
                    if (CSData.currScene == SceneName.MAP_SHARE)
                    {
                        CSData.dieCountOnStage++;
                        gameObject.GetComponent<PlayerMovement>().dead = true;

                        if (SecurityPlayerPrefs.GetInt("ADCount", 0) >= CSData.MAXADCOUNT || SecurityPlayerPrefs.GetInt("heart", 5) > 1)
                        {
                            SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
                            GameObject.Find("DataManager").SendMessage("updateData");
                            GameObject.Find("Stage").GetComponent<MapEditorStageController>().RestartGame();
                        }
                        else
                        {
                            SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
                            GameObject.Find("DataManager").SendMessage("updateData");

                            Time.timeScale = 0f;
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow").gameObject.SetActive(true);
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star01").gameObject.SetActive(false);
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star02").gameObject.SetActive(false);
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star03").gameObject.SetActive(false);

                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ResultTitle").GetComponent<UILabel>().text = "Game Over";
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/PlayCount/Count").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.PlayCount > 0 ? CSData.selectedCustomMapItem.PlayCount.ToString("( #,### )") : "( 0 )";
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/LikeCount/Count").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.LikeCount > 0 ? CSData.selectedCustomMapItem.LikeCount.ToString("#,###") : "0";
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/MapNameLabel").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.MapName;
                            GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ByNameLabel").GetComponent<UILabel>().text = string.Format("by {0}", CSData.selectedCustomMapItem.Creator);

                            if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
                            {
                                GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay2";
                            }
                            else
                            {
                                GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay3";
                            }
                        }
                    }
                    //직접 만든 맵 테스트 플레이인 경우 Die 상황시 재시작
                    else if (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY)
                    {
                        // Unlike the matching branch in FixedUpdate, this path also counts the
                        // death before restarting the test play.
                        CSData.dieCountOnStage++;
                        gameObject.GetComponent<PlayerMovement>().dead = true;
                        GameObject.Find("Stage").GetComponent<MapEditorStageController>().RestartGame();
                    }
                    else
                    {
                        CSData.dieCountOnStage++;
                        gameObject.GetComponent<PlayerMovement>().dead = true;
                        // The data manager is refreshed here before the ghost is shown, which the
                        // matching FixedUpdate branch does not do.
                        GameObject.Find("DataManager").SendMessage("updateData");
                        gameObject.SendMessage("showGhost");
                    }
                }
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);

                // Only on level 100 does reaching a non-spike block trigger an immediate jump;
                // elsewhere the player just drops with gravity restored.
                if (CSData.nextlevel == 100)
                {
                    gameObject.SendMessage("normalJump2");
                }
            }
        }
        else
        {
            // When input breaks the cling while standing on ground, the player is lifted half a
            // unit and jumps, so it leaves the floor.
            if (Physics2D.OverlapCircle(groundcheck.position, groundRadius, ground) != null)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
                // normalJump2 must be handled by a component on this object; SendMessage with its
                // default options reports an error when no receiver exists.
                gameObject.SendMessage("normalJump2");
            }
            else
            {
                // When airborne, the lift is only 0.03 units, and the player jumps only on levels
                // 74 or 100 or when setJump left a request pending.
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.03f, transform.position.z);

                if (CSData.nextlevel == 74 || CSData.nextlevel == 100)
                {
                    gameObject.SendMessage("normalJump2");
                }

                if (jump)
                {
                    gameObject.SendMessage("normalJump2");
                    jump = false;
                }
            }
        }
    }

    private void setJump()
    {
        // The flag is cleared only by the airborne branch of initMovement, so a request stays
        // pending through grounded or block releases.
        jump = true;
    }

    //입력을 잠깐 막는 함수. 블록에 매달릴때 강제적으로 밑으로 내리는 불상사를 방지하기 위함.
    private void InputDelay(float delay)
    {
        // Each call starts its own coroutine, so overlapping calls clear the flag when the
        // earliest delay ends.
        isStopInput = true;
        StartCoroutine(_InputDelay(delay));
    }

    private IEnumerator _InputDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        isStopInput = false;
    }

    private void initSPBMovement(Collider2D block)
    {
        // This mirrors initMovement for spring launches but without sprite changes, scene-specific
        // death handling or jumping.
        isSPBing = false;

        this.GetComponent<Rigidbody2D>().gravityScale = 1;

        if (GameObject.FindGameObjectsWithTag("BlockSPB").Length > 0)
        {
            var list = GameObject.FindGameObjectsWithTag("BlockSPB");

            foreach (var item in list)
            {
                // Re-enabling every spring block lets each be used again; this assumes every
                // BlockSPB object has a Collider2D.
                item.GetComponent<Collider2D>().enabled = true;
            }
        }


        if (block != null)
        {
            if (block.tag.Equals("BlockT"))
            {
                // A spike overhead only marks the player dead and shows the ghost, whatever the
                // scene or game mode.
                if (!dead)
                {
                    gameObject.GetComponent<PlayerMovement>().dead = true;
                    gameObject.SendMessage("showGhost");
                }
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            }
        }
    }

    private void setHValue()
    {
        // Clears h, so the next normal-mode velocity write gives zero x speed unless input sets h
        // again first; under the keyboard, h is read fresh each step anyway.
        h = 0;
    }

    void Flip()
    {
        // Negating scale x mirrors the whole object, including the child check points, so
        // right-side checks always test the side the player faces.
        facingRight = !facingRight;

        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.tag)
        {
            case "ButtonZone":

                // The guard keeps the first entry position and sends HideButton once per visit,
                // even if several zone colliders overlap.
                if (!IsButtonZone)
                {
                    IsButtonZone = true;
                    GameObject.Find("HotweenManager").SendMessage("HideButton");
                    orgPosition = transform.localPosition;
                }

                break;
            case "DoubleJump":
                // Disabling the collider makes each pickup trigger once, and the fade component is
                // told to fade it out.
                other.gameObject.GetComponent<FadeObjectController>().isFade = true;
                other.GetComponent<Collider2D>().enabled = false;
                // Pickups in shared maps or editor test play are not recorded, so no BloodA entry
                // exists there and the empty branches keep the list unchanged.
                if (CSData.currScene == SceneName.MAP_SHARE || (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY))
                {

                }
                else
                {
                    CSData.eatenItem.Add(other.name);
                }


                transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[2];
                // Each pickup starts a coroutine that waits for a double tap or Space and then
                // runs the dash once.
                StartCoroutine(checkDoubleTouchInput());
                break;
            case "Coin":
                {
                    if (CSData.gameMode == GameMode.MAP_EDIT_PLAY)
                    {

                    }
                    else if (CSData.gameMode == GameMode.SHARE_PLAY)
                    {
                        // In shared play the entry joins the parent and coin names with a comma,
                        // which keeps coins with equal names in different groups distinct.
                        CSData.eatenItem.Add(string.Format("{0},{1}", other.transform.parent.name, other.name));
                    }
                    else
                    {
                        CSData.eatenItem.Add(other.name);
                    }

                    other.gameObject.GetComponent<FadeObjectController>().isFade = true;
                    other.GetComponent<Collider2D>().enabled = false;

                    if (CSData.gameMode == GameMode.NORMAL)
                    {
                        // The coin total rises by 10 only in normal mode, while the per-stage coin
                        // count rises in every mode.
                        CSData.obtainedCoin += 10;
                    }
                    
                    CSData.coinCountOnStage++;
                    CSData.playSound("snd_getCoin", 1f);
                    break;
                }
            case "nextlevel":
                {
                    other.GetComponent<Collider2D>().enabled = false;

                    if (CSData.gameMode != GameMode.MAP_EDIT_PLAY)
                    {
                        // Adding the goal name and then replacing the list means eatenItem is
                        // always empty after the goal outside editor test play.
                        CSData.eatenItem.Add(other.name);
                        CSData.eatenItem = null;
                        CSData.eatenItem = new List<string>();
                    }

                    //펠메니 증가
                    if (CSData.gameMode == GameMode.NORMAL)
                    {
                        CSData.obtainedPelmeni++;

                        if (Application.platform == RuntimePlatform.Android)
                        {
                            // PlayStage is read before it is raised below, so achievements fire
                            // for the stored stage value before this clear: 3, 49 or 100.
                            switch (SecurityPlayerPrefs.GetInt("PlayStage", 1))
                            {
                                case 3:
                                    GameObject.Find("GooglePlayGameManager").SendMessage("UnlockAchievement2");
                                    break;
                                case 49:
                                    GameObject.Find("GooglePlayGameManager").SendMessage("UnlockAchievement3");
                                    break;
                                case 100:
                                    GameObject.Find("GooglePlayGameManager").SendMessage("UnlockAchievement4");
                                    break;
                            }
                        }
                        else if (Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            switch (SecurityPlayerPrefs.GetInt("PlayStage", 1))
                            {
                                case 3:
                                    GameObject.Find("GameCenterManager").SendMessage("UnlockAchievement2");
                                    break;
                                case 49:
                                    GameObject.Find("GameCenterManager").SendMessage("UnlockAchievement3");
                                    break;
                                case 100:
                                    GameObject.Find("GameCenterManager").SendMessage("UnlockAchievement4");
                                    break;
                            }
                        }
                    }

                    // Editor test play and shared play finish without advancing levels; test play
                    // also marks the map as tested and swaps the test button for the upload
                    // button.
                    if (CSData.gameMode == GameMode.MAP_EDIT_PLAY || CSData.gameMode == GameMode.SHARE_PLAY)
                    {
                        if (CSData.gameMode == GameMode.MAP_EDIT_PLAY)
                        {
                            CSData.isTestDone = true;
                            GameObject.Find("MapEditorPanel/SideMenu").SendMessage("DisableTestPlayButton");
                            GameObject.Find("MenuView").transform.FindChild("TestPlay").gameObject.SetActive(false);
                            GameObject.Find("MapEditorPanel/SideMenu").SendMessage("ActiveUploadButton");
                            GameObject.Find("MenuView").transform.FindChild("Upload").gameObject.SetActive(true);
                        }

                        transform.GetComponent<PlayerMovement>().enabled = false;
                        
                        // Destroy takes effect at the end of the frame, so the rest of this method
                        // still runs after this component is destroyed.
                        Destroy(transform.GetComponent<PlayerMovement>());
                        Destroy(transform.GetComponent<PlayerJump>());
                        Destroy(transform.GetComponent<JumpPlat2D>());
                        Destroy(transform.GetComponent("Rigidbody2D"));

                        other.GetComponent<FadeObjectController>().isFade = true;
                    }
                    else
                    {
                        // After the increment, nextlevel names the following stage; on the last
                        // stage the buttons stay active and only the exit background is hidden.
                        CSData.nextlevel++;


                        if (CSData.nextlevel < CSData.lastStage)
                        {
                            GameObject.Find("Buttons").SetActive(false);
                        }
                        else
                        {
                            GameObject.Find("Buttons/Exit/background").GetComponent<UISprite>().alpha = 0;
                        }

                        transform.GetComponent<PlayerMovement>().enabled = false;

                        Destroy(transform.GetComponent<PlayerMovement>());
                        Destroy(transform.GetComponent<PlayerJump>());
                        Destroy(transform.GetComponent<JumpPlat2D>());
                        Destroy(transform.GetComponent("Rigidbody2D"));

                        other.GetComponent<FadeObjectController>().isFade = true;

                        CSData.playSound("snd_goal", 1f);

                        if (CSData.gameMode == GameMode.NORMAL)
                        {
                            // The stored stage only ever rises and is capped at lastStage. With
                            // lastStage 100, clearing stage 100 makes nextlevel 101 and stores
                            // 100.
                            if (SecurityPlayerPrefs.GetInt("PlayStage", 1) < CSData.nextlevel)
                            {
                                if (CSData.nextlevel < CSData.lastStage + 1)
                                {
                                    SecurityPlayerPrefs.SetInt("PlayStage", CSData.nextlevel);
                                }
                                else
                                {
                                    SecurityPlayerPrefs.SetInt("PlayStage", CSData.lastStage);
                                }
                            }
                        }
                        else if (CSData.gameMode == GameMode.CHALLENGE)
                        {
                            // The stored challenge best is nextlevel minus one, the stage just
                            // cleared. Clearing stage 7 makes nextlevel 8, so 7 is stored and
                            // submitted when the stored value is below 8.
                            if (SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1) < CSData.nextlevel)
                            {
                                SecurityPlayerPrefs.SetInt("PlayChallengeStage", CSData.nextlevel - 1);

                                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
                                {
                                    // The Windows editor is grouped with Android here, so editor
                                    // runs send the leaderboard message to the Android manager
                                    // object.
                                    GameObject.Find("GooglePlayGameManager").SendMessage("SubmitChallengeLeaderboard", CSData.nextlevel - 1);
                                }
                                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                                {
                                    GameObject.Find("GameCenterManager").SendMessage("SubmitChallengeLeaderboard", CSData.nextlevel - 1);
                                }
                            }
                        }

                        GameObject.Find("SuccessCamera").transform.FindChild("Success").gameObject.SetActive(true);
                    }

                    break;
                }
            case "Border":
                {
                    // The dead guard makes overlapping border triggers count one death.
                    if (!dead)
                    {
                        dead = true;

                        if (CSData.currScene == SceneName.MAP_EDIT || CSData.currScene == SceneName.MAP_SHARE)
                        {
                            // Destroy waits until the end of the frame, so the restart or result
                            // window below is still handled by this call.
                            Destroy(gameObject);

                            if (CSData.currScene == SceneName.MAP_SHARE)
                            {
                                CSData.dieCountOnStage++;

                                // This uses the same heart rule as spike deaths in shared maps,
                                // except that it rebuilds the stage directly instead of calling
                                // RestartGame.
                                if (SecurityPlayerPrefs.GetInt("ADCount", 0) >= CSData.MAXADCOUNT || SecurityPlayerPrefs.GetInt("heart", 5) > 1)
                                {
                                    SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
                                    GameObject.Find("DataManager").SendMessage("updateData");
                                    GameObject.Find("Stage").GetComponent<MapEditorStageController>().DisableGamePlay();
                                    GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(false);
                                    GameObject.Find("Stage").GetComponent<MapEditorStageController>().EnableGamePlay();
                                }
                                else
                                {
                                    SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
                                    GameObject.Find("DataManager").SendMessage("updateData");

                                    Time.timeScale = 0f;
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow").gameObject.SetActive(true);
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star01").gameObject.SetActive(false);
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star02").gameObject.SetActive(false);
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star03").gameObject.SetActive(false);

                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ResultTitle").GetComponent<UILabel>().text = "Game Over";
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/PlayCount/Count").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.PlayCount > 0 ? CSData.selectedCustomMapItem.PlayCount.ToString("( #,### )") : "( 0 )";
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/LikeCount/Count").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.LikeCount > 0 ? CSData.selectedCustomMapItem.LikeCount.ToString("#,###") : "0";
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/MapNameLabel").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.MapName;
                                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ByNameLabel").GetComponent<UILabel>().text = string.Format("by {0}", CSData.selectedCustomMapItem.Creator);

                                    if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
                                    {
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay2";
                                    }
                                    else
                                    {
                                        GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay3";
                                    }
                                }
                            }
                            else
                            {
                                GameObject.Find("Stage").GetComponent<MapEditorStageController>().DisableGamePlay();
                                GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(false);
                                GameObject.Find("Stage").GetComponent<MapEditorStageController>().EnableGamePlay();
                            }
                        }
                        else
                        {
                            // Outside the map scenes, the exit button is hidden and showGhost2 is
                            // sent instead of the showGhost used for spikes.
                            GameObject.Find("Buttons/Exit").SetActive(false);
                            gameObject.SendMessage("showGhost2");
                        }
                    }

                    break;
                }
        }
    }

    private IEnumerator DelayRestartGame()
    {
        yield return null;
        transform.GetComponent<PlayerMovement>().enabled = false;
        GameObject.Find("Stage").GetComponent<MapEditorStageController>().DisableGamePlay();
        for (var i = 0;transform.GetComponent<Rigidbody2D>() != null;i++)
        {
            if (GetComponent<Rigidbody2D>() == null) break;
            if (i == 4000) break;
        }

        GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(false);
        GameObject.Find("Stage").GetComponent<MapEditorStageController>().EnableGamePlay();
        yield return true;
    }

    // trigger이용하여 실행하면 오류많이 나고, 자연스럽지 못해서 자주 사용하는
    // input.(space)키나 화면터치를 이용.
    // 연속 두 번의 space나 ScreenTouch 입력을 이용하는 메서드.
    private IEnumerator runDoubleTouchProcess()
    {
        // Setting this first stops FixedUpdate from overwriting the velocity set next.
        isDoubleJump = true;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (GetComponent<Rigidbody2D>() != null)
            {
                // Mobile players get an upward speed of 3, while other platforms get only 0.1,
                // before the sideways push.
                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 3f);
            }
        }
        else
		{
            if (GetComponent<Rigidbody2D>() != null)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0.1f);
            }
        }        

        // A 320 unit force in the facing direction starts the dash; it is applied with the default
        // force mode.
        GetComponent<Rigidbody2D>().AddForce(new Vector2((facingRight ? 1 : -1) * 320, 0));


        //맵에디터와 공유하기 생겨서 추가됨.
        if (CSData.currScene == SceneName.MAP_SHARE || (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY))
        {

        }
        else if (CSData.eatenItem.Count > 0)
        {
            for (int i = 0; i < CSData.eatenItem.Count; i++)
            {
                // Only the first BloodA entry is used up: the scene object found by that entry's
                // name is destroyed and the entry removed.
                if (CSData.eatenItem[i].Contains("BloodA"))
                {
                    Destroy(GameObject.Find(CSData.eatenItem[i]));
                    CSData.eatenItem.RemoveAt(i);
                    isBloodA = false;
                    break;
                }
            }
        }

        transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[0];
        // The dash ends 4.5 units (0.75 * 6) past PlayerJump.startJumpPositionX on the facing
        // side; a start of 2 facing right ends at 6.5.
        StartCoroutine(isReachedTargetPointX((GetComponent<PlayerJump>().startJumpPositionX + (facingRight ? 1 : -1) * 0.75f * 6)));
        Log.Write("tap2 break");
        yield return true;
    }

    // trigger이용하여 실행하면 오류많이 나고, 자연스럽지 못해서 자주 사용하는
    // input.(space)키나 화면터치를 이용.
    // 이능력 먹고 연속 두 번의 space나 ScreenTouch 입력을 이용하는 메서드.
    private IEnumerator checkDoubleTouchInput()
    {
        while (true)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {

                // On phones, a second tap of the first touch fires the dash; elsewhere, Space held
                // down on any polled frame fires it.
                if (Input.touchCount > 0 && Input.touches[0].tapCount >= 2)
                {
                    StartCoroutine(runDoubleTouchProcess());
                    break;
                }
            }
            else
            {
                if (Input.GetKey(KeyCode.Space))
                {
                    StartCoroutine(runDoubleTouchProcess());
                    break;
                }
            }

            // Polling is once per frame and stops after one dash, so each pickup gives one dash.
            yield return null;
        }

        yield return true;
    }

    private void touchBlockLJ(Collider2D other)
    {
        StartCoroutine(_touchBlockLJ(other));
    }

    private IEnumerator _touchBlockLJ(Collider2D other)
    {
        Vector3 OrgScale = transform.localScale;
        transform.localScale = Vector3.zero;
        h = 0f;
        // The touched block's collider is disabled so it cannot retrigger; initMovement re-enables
        // all such blocks when the cling ends.
        other.GetComponent<Collider2D>().enabled = false;
        // During the 0.3 s the player is invisible at zero scale and gravity still applies, then
        // the position is snapped beside the block.
        yield return new WaitForSeconds(0.3f);
        transform.localScale = OrgScale;

        // A left block places the player 0.1 units left of and 0.1 units above the block's pivot,
        // then turns it to face left.
        transform.position = other.transform.position + new Vector3(-0.1f, 0.1f, 0);

        if (facingRight)
        {
            Flip();
        }

        for (int i = 0; i < CSData.eatenItem.Count; i++)
        {
            if (CSData.eatenItem[i].Contains("BloodA"))
            {
                // isBloodA is only ever set true here, never reset, so the held-item check can
                // only add the alternate sprite.
                isBloodA = true;
                break;
            }
        }

        if (isBloodA)
        {
            transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[3];
        }
        else
        {
            transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[1];
        }

        // With gravity off and isFlying set, FixedUpdate's cling branch takes over from the next
        // step.
        GetComponent<Rigidbody2D>().gravityScale = 0;
        isFlying = true;
    }

    private void touchBlockRJ(Collider2D other)
    {
        StartCoroutine(_touchBlockRJ(other));
    }

    private IEnumerator _touchBlockRJ(Collider2D other)
    {
        Vector3 OrgScale = transform.localScale;
        transform.localScale = Vector3.zero;
        h = 0f;
        other.GetComponent<Collider2D>().enabled = false;
        yield return new WaitForSeconds(0.3f);
        transform.localScale = OrgScale;

        // On level 58 the player is placed 0.5 units left of the pivot and the block's child
        // collider named Collider is disabled; levels 97 to 99 use 0.1 units left, and all other
        // levels place the player over the pivot.
        if (CSData.nextlevel == 58)
        {
            transform.position = other.transform.position + new Vector3(-0.5f, 0.1f, 0);
            other.transform.FindChild("Collider").GetComponent<Collider2D>().enabled = false;
        }
        else if (CSData.nextlevel == 97 || CSData.nextlevel == 98 || CSData.nextlevel == 99)
        {
            transform.position = other.transform.position + new Vector3(-0.1f, 0.1f, 0);
        }
        else
        {
            transform.position = other.transform.position + new Vector3(0, 0.1f, 0);
        }

        // A right block leaves the player facing right, the mirror of the left block case.
        if (!facingRight)
        {
            Flip();
        }

        for (int i = 0; i < CSData.eatenItem.Count; i++)
        {
            if (CSData.eatenItem[i].Contains("BloodA"))
            {
                isBloodA = true;
                break;
            }
        }

        if (isBloodA)
        {
            transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[3];
        }
        else
        {
            transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[1];
        }

        GetComponent<Rigidbody2D>().gravityScale = 0;
        isFlying = true;
    }

    public void LoadLevel()
    {
        // Loads the scene by name through the legacy Application.LoadLevel call, replacing the
        // current scene.
        Application.LoadLevel("04_game");
    }

    public void setDieByTrap()
    {
        // Acts only when dead is set and clears it at once, so a repeated call for the same death
        // does nothing.
        if (dead)
        {
            dead = false;

            if (CSData.gameMode == GameMode.NORMAL)
            {
                CSData.dieCountOnStage++;

                // The total death count is kept as a string and parsed as Int64; a stored value
                // that is not a number would make Convert.ToInt64 throw a FormatException.
                SecurityPlayerPrefs.SetString("DieCount", (Convert.ToInt64(SecurityPlayerPrefs.GetString("DieCount", "0")) + 1).ToString());

                SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);

                Log.Write(string.Format("[Die]heart:{0}",SecurityPlayerPrefs.GetInt ("heart", 5)));

                // The check is made after spending a heart, so hearts greater than 0 here matches
                // the shared-map rule of more than 1 before spending. One heart becomes 0 and
                // shows game over unless the ad count has reached its maximum.
                if (SecurityPlayerPrefs.GetInt("ADCount", 0) >= CSData.MAXADCOUNT || SecurityPlayerPrefs.GetInt("heart", 5) > 0)
                {
                    // The current stage object, named Stage followed by the level number, is
                    // destroyed and the level controller rebuilds it.
                    Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);
                    GameObject.Find("LevelManager").GetComponent<LevelController>().init();
                }
                else
                {
                    GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("GameOver").gameObject.SetActive(true);
                    GameObject.Find("UI Root/Panel/Popup/Window/GameOver/TextGroup/Text_Coin").GetComponent<UILabel>().text = CSData.obtainedCoin.ToString();
                    GameObject.Find("UI Root/Panel/Popup/Window/GameOver/TextGroup/Text_Pelmeni").GetComponent<UILabel>().text = CSData.obtainedPelmeni.ToString();
                }
            }
            else if (CSData.gameMode == GameMode.CHALLENGE)
            {
                CSData.ChallengeDeadTimes++;
                SecurityPlayerPrefs.SetString("ChallengeDieCount", (Convert.ToInt64(SecurityPlayerPrefs.GetString("ChallengeDieCount", "0")) + 1).ToString());

                CSData.challengeHeart -= 1;
                Log.Write(string.Format("[Die]challengeHeart:{0}", CSData.challengeHeart));
                // Challenge lives live in CSData rather than stored prefs; any life left restarts
                // the current stage.
                if (CSData.challengeHeart > 0)
                {
                    Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);
                    GameObject.Find("LevelManager").GetComponent<LevelController>().init();
                }
                else
                {
                    // With no lives left, the plain game-over popup shows when the ad count is at
                    // its maximum or an ad is already showing; otherwise a ready rewarded video
                    // offers the Replay popup and pauses time.
                    if(SecurityPlayerPrefs.GetInt("ADCount", 0) >= CSData.MAXADCOUNT || CSData.IsShowingUnityADOnGame)
                    {
                        GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("GameOver_Challenge").gameObject.SetActive(true);
                        GameObject.Find("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Stage").GetComponent<UILabel>().text = (CSData.nextlevel - 1).ToString();
                        // If the stored best equals the current level, one less is shown; with a
                        // stored 8 and nextlevel 8, the label reads 7.
                        GameObject.Find("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Best").GetComponent<UILabel>().text =
                            SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1) == CSData.nextlevel ? (SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1) - 1).ToString() : SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1).ToString();
                    }
                    else if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideoZone"))
                    {
                        GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Replay").gameObject.SetActive(true);
                        GameObject.Find("UI Root/Panel/Popup/Window/Replay/TextGroup/Text_Stage").GetComponent<UILabel>().text = (CSData.nextlevel - 1).ToString();
                        GameObject.Find("UI Root/Panel/Popup/Window/Replay/TextGroup/Text_Best").GetComponent<UILabel>().text =
                            SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1) == CSData.nextlevel ? (SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1) - 1).ToString() : SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1).ToString();

                        Time.timeScale = 0;
                    }
                    else
                    {
                        GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("GameOver_Challenge").gameObject.SetActive(true);
                        GameObject.Find("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Stage").GetComponent<UILabel>().text = (CSData.nextlevel - 1).ToString();
                        GameObject.Find("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Best").GetComponent<UILabel>().text =
                            SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1) == CSData.nextlevel ? (SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1) - 1).ToString() : SecurityPlayerPrefs.GetInt("PlayChallengeStage", 1).ToString();
                    }
                }
            }


            // The data refresh is skipped in shared maps and editor test play, where no hearts or
            // counts are changed by this method.
            if (CSData.currScene == SceneName.MAP_SHARE || (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY))
            {

            }
            else
            {
                GameObject.Find("DataManager").SendMessage("updateData");
            }
        }
    }
}
