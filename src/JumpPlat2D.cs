/*
 * Launches the object upward when it drops onto a jump platform. Vertical speed is sampled each
 * physics step so the trigger handler can tell a landing from a rise. Triggers tagged "Block2J" or
 * "BlockFJ" act only while that speed is zero or negative and Movement2D.isJumped is false.
 * Setting isJumped after the launch keeps one landing from launching twice, and "BlockFJ" also
 * starts the platform's fade.
 */
using UnityEngine;

public class JumpPlat2D : MonoBehaviour {

    public float jumpHeight = 330f;	//점프 높이
    public float jumpHeight3 = 380f;

    public bool rGrounded;	//일반적인 경우의 오른쪽 check
    public Transform groundcheckR;  
    public bool lGrounded;	//뒤집힌 경우의 왼쪽 check
    public Transform groundcheckL; 

    public LayerMask ground;

    public float groundRRadius = 0.025f;  //rGround 반경
    public float groundLRadius = 0.05f;  //lGround 반경

    /// <summary>
    /// Vertical velocity cached in FixedUpdate; the trigger callbacks compare this value rather
    /// than reading the body again.
    /// </summary>
    private float VelY;

	void FixedUpdate () {
        VelY = GetComponent<Rigidbody2D>().velocity.y;
        rGrounded = Physics2D.OverlapCircle(groundcheckR.position, groundRRadius, ground);
        lGrounded = Physics2D.OverlapCircle(groundcheckL.position, groundLRadius, ground);
    }
    
    void OnTriggerEnter2D(Collider2D other) {    //충돌로 접촉이 일어난다면, 
      if (other.tag == "Block2J" && VelY <= 0) {
            if(GetComponent<Movement2D>().isJumped == false) {
                CSData.playSound("snd_jumpPlatform", 1.0f);
                // Zeroing the velocity first makes the launch independent of how fast the object
                // was falling, so every bounce gets the same jumpHeight push.
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpHeight));
                // The trigger collider sits on a child of the platform, so the JumpController and
                // FadeObjectController are looked up on its parent.
                other.transform.parent.GetComponent<JumpController>().isJump = true;
                GetComponent<Movement2D>().isJumped = true;
            }
        }else if(other.tag == "BlockFJ" && VelY <= 0) {
            if(GetComponent<Movement2D>().isJumped == false) {
                CSData.playSound("snd_jumpPlatform", 1.0f);
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpHeight));
                other.transform.parent.GetComponent<JumpController>().isJump = true;
                other.transform.parent.GetComponent<FadeObjectController>().isFade = true;
                GetComponent<Movement2D>().isJumped = true;
            }
        }
    }
    
    void OnTriggerStay2D (Collider2D other) { }
    
    void OnTriggerExit2D (Collider2D other) { 
        if(other.tag == "Block2J" && GetComponent<Movement2D>().isJumped == false) {
            GetComponent<Movement2D>().isJumped = false;
        }
    }
}
