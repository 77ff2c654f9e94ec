/*
 * Loops the SpriteRenderer through _sp, showing one sprite per 1/mFPS seconds of accumulated frame
 * time; at mFPS 20 that is every 0.05 s.
 */
using UnityEngine;

public class AnimController : MonoBehaviour {
	private int mIndex;
	public Sprite[] _sp           = new Sprite [2];
	public int mFPS               = 20;
	private float rate;
	private float mDelta;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		mDelta += Time.deltaTime;
		rate = 1f / mFPS;
		if (rate < mDelta) {
			mDelta = (rate > 0f) ? mDelta - rate : 0f;
		if (mIndex < _sp.Length){
			transform.GetComponent<SpriteRenderer>().sprite = _sp[mIndex];
			mIndex ++;
		}
		else{
			// The wrap tick shows no new sprite.
			mIndex = 0;
		}}
	}
}
