using UnityEngine;

/// <summary>
/// Coin spin that always expects exactly 8 sprites in _coin.
/// </summary>
public class CoinController : MonoBehaviour {
	private int mIndex;
	public Sprite[] _coin = new Sprite [8];
	public int mFPS	      = 12;
	private float rate;
	private float mDelta;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		mDelta += Time.deltaTime;
		rate = 1f / (float)mFPS;
		if (rate < mDelta) {
			mDelta = (rate > 0f) ? mDelta - rate : 0f;
		// The bound is fixed at 8 and does not follow _coin.Length.
		if (mIndex < 8){
			transform.GetComponent<SpriteRenderer>().sprite = _coin[mIndex];
			mIndex ++;
		}
		else{
			mIndex = 0;
		}}
	}
}
