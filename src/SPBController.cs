/*
 * Plays _sp once, one sprite per 1/mFPS seconds, whenever isSPB is set. After the last frame it
 * clears isSPB and starts init, which returns to the first sprite after 0.1 s in map share or map
 * edit play, or after 0.7 s otherwise.
 */
using UnityEngine;
using System.Collections;

public class SPBController : MonoBehaviour {

	public Sprite[] _sp           = new Sprite [4];
	public float delay            = 0.2f;
	public int mFPS               = 30;
	private float rate;
	private float mDelta;
	private int idx               = 0;
	public bool isSPB             = false; 

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if(!isSPB)
			return;
		
		mDelta += Time.deltaTime;
		rate = 1f / mFPS;
		if (rate < mDelta) {
		if (idx < _sp.Length){
			mDelta = (rate > 0f) ? mDelta - rate : 0f;
			
			gameObject.GetComponent<SpriteRenderer>().sprite = _sp[idx];
			idx ++;
		}else{
			isSPB = false;
				if(CSData.currScene == SceneName.MAP_SHARE || (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY)){
							StartCoroutine(init(.1f));
				}else{
							StartCoroutine(init(0.7f));
				}
				
				
		}
	}
	}
	/// <summary>
	/// Until init runs, idx stays at the end, so setting isSPB in the meantime only starts another
	/// init.
	/// </summary>
	IEnumerator init(float delay)
	{
		yield return new WaitForSeconds(delay);
		idx = 0;
		gameObject.GetComponent<SpriteRenderer>().sprite = _sp[idx];
		mDelta = 0;
	}
}
