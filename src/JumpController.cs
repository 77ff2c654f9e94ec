/*
 * Plays a one-shot jump animation each time isJump is set. Start orders jumpSprite as 0, 2, 1,
 * then 2 for BlockFJ-tagged objects or 0 otherwise, and Update steps one frame per 1/mFPS seconds.
 */
using UnityEngine;

public class JumpController : MonoBehaviour {
	private Sprite[] jSprite           = new Sprite[4];
	public Sprite[] jumpSprite         = new Sprite[3];

	public float delay                 = 0.2f;
	public int mFPS                    = 30;
	private float rate  = 0f;
	private float mDelta = 0f;
	private int idx                    = 0;
	public bool isJump                 = false;

	// Use this for initialization
	void Start () {
		jSprite[0] = jumpSprite[0];
		jSprite[1] = jumpSprite[2];
		jSprite[2] = jumpSprite[1];
		
		if(gameObject.tag.Equals("BlockFJ")){
			jSprite[3] = jumpSprite[2];
		}else{
			jSprite[3] = jumpSprite[0];
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!isJump)
			return;

		mDelta += Time.deltaTime;
		rate = 1f / mFPS;
		if (rate < mDelta) {
			if (idx < jSprite.Length){
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				gameObject.GetComponent<SpriteRenderer>().sprite = jSprite[idx];
				idx ++;
			}
			else{
				// Other tags snap back to frame 0. BlockFJ keeps idx at 4, so it holds its last
				// frame and any later jump ends at once.
				if(!gameObject.tag.Equals("BlockFJ"))
				{
					idx = 0;
					gameObject.GetComponent<SpriteRenderer>().sprite = jSprite[idx];
					mDelta = 0;
				}
				isJump = false;
			}
		}
	}
}
