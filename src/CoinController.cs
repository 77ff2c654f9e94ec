using UnityEngine;

/// <summary>
/// Coin spin through the sprites in _coin (8 by default).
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
		rate = 1f / mFPS;
		if (rate < mDelta) {
			mDelta = (rate > 0f) ? mDelta - rate : 0f;
		if (mIndex < _coin.Length){
			transform.GetComponent<SpriteRenderer>().sprite = _coin[mIndex];
			mIndex ++;
		}
		else{
			mIndex = 0;
		}}
	}
}
