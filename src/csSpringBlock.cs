/*
 * Loops spring sprites forward or in reverse by its facing. A block whose tag contains BlockMV
 * entering its trigger is told a direction from the spring's name, BlockSPR sending -1 and
 * BlockSPL sending 1, and that block then flips every spring's facing.
 */
using UnityEngine;

public class csSpringBlock : MonoBehaviour {

	public Sprite[] _sp =  new Sprite[4];
	private int mIndex = 0;
	public int mFPS = 12;
	float rate;
	float mDelta = 0;
	
	bool dirR = true;
	bool dirL = false;

	int[] dirR_sp = new int[]{0,1,2,3};
	int[] dirL_sp = new int[]{3,2,1,0};

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		mDelta += Time.deltaTime;
		rate = 1f / mFPS;
		
		if (rate < mDelta) {
			mDelta = (rate > 0f) ? mDelta - rate : 0f;
			
			if(dirR){
				// When mIndex reaches the sprite count, that tick only resets it, so four sprites
				// loop over five ticks, about 0.42 s at 12 fps.
				if (mIndex < _sp.Length) {
					transform.GetComponent<SpriteRenderer>().sprite = _sp[dirR_sp[mIndex]];
					mIndex++;
				} else {
					mIndex = 0;
				}
			}else if(dirL){
				if (mIndex < _sp.Length) {
					// Reverse order starts at the last sprite there is, for fewer than four too.
					transform.GetComponent<SpriteRenderer>().sprite = _sp[dirL_sp[dirL_sp.Length - _sp.Length + mIndex]];
					mIndex++;
				} else {
					mIndex = 0;
				}
			}
			
			   
		} 
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag.Contains("BlockMV")) {
			if(transform.name.Contains("BlockSPR")){
				other.SendMessage("changeDirection",-1);
			}else if(transform.name.Contains("BlockSPL")){
				other.SendMessage("changeDirection",1);
			}
				
		}
	}

	/// <summary>
	/// mIndex is kept, so playback resumes at the same step in the new order.
	/// </summary>
	void changeDirection(){
		if (dirR) {
			dirR = false;
			dirL = true;
		} else if (dirL) {
			dirL = false;
			dirR = true;
		}
		
	}
	
}
