/*
 * Plays the cannon sprites once after ActiveCannon, then shows the first sprite again and goes
 * idle.
 */
using UnityEngine;

public class csCannonBlock : MonoBehaviour {


		public Sprite[] _cannon = new Sprite[4];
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

		// At mFPS 4 a frame lasts 0.25 s and leftover time is kept; with four sprites the reset
		// comes on the fifth tick, about 1.25 s in.
		if (rate < mDelta) {
						mDelta = (rate > 0f) ? mDelta - rate : 0f;

			if (mIndex < _cannon.Length) {
				transform.GetComponent<SpriteRenderer>().sprite = _cannon[mIndex];
				mIndex++;
			} else {
				mIndex = 0;
				transform.GetComponent<SpriteRenderer>().sprite = _cannon[mIndex];
				IsActive = false;
			}
		} 
	}

	void ActiveCannon(){
		IsActive = true;
	}

}
