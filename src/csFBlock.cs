/*
 * Steps through the sprites once after ActiveAnimation and stays on the last one.
 */
using UnityEngine;

public class csFBlock : MonoBehaviour {
	public Sprite[] _sprite;
	private int mIndex = 0;
	public int mFPS = 4;
	float rate;
	float mDelta = 0;
	
	bool IsActive = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!IsActive) return;

		mDelta += Time.deltaTime;
		rate = 1f / mFPS;
		
		if (rate < mDelta) {
			mDelta = (rate > 0f) ? mDelta - rate : 0f;
			
			// mIndex is never reset, so a second ActiveAnimation call shows nothing new, and the
			// timer keeps running after the end.
			if (mIndex < _sprite.Length) {
				transform.GetComponent<SpriteRenderer> ().sprite = _sprite [mIndex];
				mIndex++;
					} 
		} 
	}

	void ActiveAnimation(){
		IsActive = true;
	}
}
