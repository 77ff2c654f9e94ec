/*
 * Makes the body bounce automatically and lets it fade certain blocks. Each physics step it tests
 * three ground points with overlap circles against the `ground` layer. When the centre point
 * touches ground and the body is not rising, it stops the body and pushes it upward. The
 * `isJumped` flag on `Movement2D` allows only one push per landing and is cleared once the body
 * rises. Entering a trigger tagged "BlockF" while standing on ground marks that block's parent as
 * fading.
 */
using UnityEngine;

public class Jump2D : MonoBehaviour 
{
	public float jumpHeight = 300;
	public float groundRadius = 0.025f;
	public float groundRRadius = 0.05f;
	public float groundLRadius = 0.05f;
	public float rightRadius = 0.025f;
	public bool grounded = false;
	public bool rGrounded = false;
	public bool lGrounded = false;
	public Transform groundcheck;
	public Transform groundcheckR;
	public Transform groundcheckL;
	public bool righted = false;
	public Transform rightCheck;
	
	public LayerMask ground;
	
	private float velY;
	Collider2D col;

	void FixedUpdate()
	{
		grounded = Physics2D.OverlapCircle (groundcheck.position, groundRadius, ground);
		rGrounded = Physics2D.OverlapCircle (groundcheckR.position, groundRRadius, ground);
		lGrounded = Physics2D.OverlapCircle (groundcheckL.position, groundLRadius, ground);

		velY = GetComponent<Rigidbody2D>().velocity.y;
		
		// `velY <= 0` skips frames where the body is still rising from the last push, so the force
		// is not applied twice while it passes the ground point.
		if(grounded && velY <= 0)
		{
			if(!this.GetComponent<Movement2D> ().isJumped)
			{
                CSData.playSound("snd_jump",1);
				// Zeroing velocity first makes every jump start from rest, so jump height does not
				// depend on fall speed.
				GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpHeight));
				this.GetComponent<Movement2D> ().isJumped = true;
			}
		}
		else if(velY > 0)
		{
			// Clearing the flag once rising re-arms the jump for the next landing.
			this.GetComponent<Movement2D> ().isJumped = false;
		}
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.tag.Equals ("BlockF"))
		{
			// The fade happens only if the centre ground point overlaps ground at the moment the
			// trigger is entered.
			if(Physics2D.OverlapCircle (groundcheck.position, groundRadius, ground))
			{
				other.transform.parent.GetComponent <FadeObjectController> ().isFade = true;
			}
		}
	}
}
