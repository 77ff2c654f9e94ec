/*
 * Plays an animated logo intro and then loads the title scene. Two seconds after Start it plays a
 * sound and lets FixedUpdate drive a state machine that shows sprites_1 to _10 in order: the first
 * four by raising fillAmount, the rest by playing an animation for a fixed time. After the last
 * sprite an eye animation and two sound cues play, and then "02_title" loads asynchronously.
 * logoState holds the current step, and fill is reused as both the fill value and a timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_Logo_DravaLix : MonoBehaviour {


	public GameObject _loading;
	public UISprite sprite_1;
	public UISprite sprite_2;
	public UISprite sprite_3;
	public UISprite sprite_4;
	public UISprite sprite_5;
	public UISprite sprite_6;
	public UISprite sprite_7;
	public UISprite sprite_8;
	public UISprite sprite_9;
	public UISprite sprite_10;

	/// <summary>
	/// startLogoAni holds the update back until logoAni runs, and logoAniEnd stops it after stage
	/// 10.
	/// </summary>
	private bool startLogoAni = false;
	private bool logoAniEnd= false;
	private int logoState = 1;
	private float fill = 0;

	void Start () {
		sprite_1.fillAmount = 0;
		sprite_1.enabled = false;
		sprite_2.fillAmount = 0;
		sprite_2.enabled = false;
		sprite_3.fillAmount = 0;
		sprite_3.enabled = false;
		sprite_4.fillAmount = 0;
		sprite_4.enabled = false;
		sprite_5.enabled = false;
		sprite_6.enabled = false;
		sprite_7.enabled = false;
		sprite_8.enabled = false;
		sprite_9.enabled = false;
		sprite_10.enabled = false;

		Invoke ("logoAni", 2f);
	}


	void FixedUpdate () {
		logoAniUpdate ();
	}

	void logoAni ()
	{
		startLogoAni = true;
		Singleton<AudioManager>.Instance.Play (Vars_logo.soundSource.getSnd ("logo1"));
	}

	void logoAniUpdate ()
	{
		if (!startLogoAni)
			return;
		if (logoAniEnd)
			return;

		// These are separate ifs rather than else-ifs, so a finished stage hands over to the next
		// one in the same call, with fill already back at 0.
		if (logoState == 1) {
			sprite_1.enabled = true;
			// With 0.15 per fixed step, fill reaches 2 after 14 steps (13 steps give only 1.95),
			// so each of the first three stages lasts about 14 steps.
			fill += 0.15f;
			sprite_1.fillAmount = fill;

			if (fill >= 2) {
				fill = 0;
				logoState = 2;
			}
		}

		if (logoState == 2) {
			sprite_2.enabled = true;
			fill += 0.15f;
			sprite_2.fillAmount = fill;

			if (fill >= 2) {
				fill = 0;
				logoState = 3;
			}
		}

		if (logoState == 3) {
			sprite_3.enabled = true;
			fill += 0.15f;
			sprite_3.fillAmount = fill;

			if (fill >= 2) {
				fill = 0;
				logoState = 4;
			}
		}

		if (logoState == 4) {
			sprite_4.enabled = true;
			// Stage 4 is slower: at 0.04 per step it needs about 25 steps to reach 1.
			fill += 0.04f;
			sprite_4.fillAmount = fill;

			if (fill >= 1) {
				fill = 0;
				logoState = 5;
			}
		}

		if (logoState == 5) {
			sprite_5.enabled = true;
			sprite_5.GetComponent<Animation> ().Play ("logoAni_1");
			// Inside FixedUpdate, Time.deltaTime is the fixed timestep, so here fill counts
			// seconds: 0.3 s for this stage.
			fill += Time.deltaTime;
			if (fill >= 0.3f) {
				fill = 0;
				logoState = 6;
			}			
		}

		if (logoState == 6) {
			sprite_6.enabled = true;
			sprite_6.GetComponent<Animation> ().Play ("logoAni_2");
			fill += Time.deltaTime;
			if (fill >= 0.5f) {
				fill = 0;
				logoState = 7;
			}			
		}

		if (logoState == 7) {
			sprite_7.enabled = true;
			sprite_7.GetComponent<Animation> ().Play ("logoAni_3");
			fill += Time.deltaTime;
			if (fill >= 0.07f) {
				fill = 0;
				logoState = 8;
			}			
		}

		if (logoState == 8) {
			sprite_8.enabled = true;
			sprite_8.GetComponent<Animation> ().Play ("logoAni_4");
			fill += Time.deltaTime;
			if (fill >= 0.07f) {
				fill = 0;
				logoState = 9;
			}			
		}

		if (logoState == 9) {
			sprite_9.enabled = true;
			sprite_9.GetComponent<Animation> ().Play ("logoAni_5");
			fill += Time.deltaTime;
			if (fill >= 0.07f) {
				fill = 0;
				logoState = 10;
			}			
		}

		if (logoState == 10) {
			sprite_10.enabled = true;
			sprite_10.GetComponent<Animation> ().Play ("logoAni_6");
			fill += Time.deltaTime;
			if (fill >= 0.07f) {
				fill = 0;
				logoState = 11;
				// No branch handles state 11, and logoAniEnd makes later calls return at once.
				logoAniEnd = true;
				Invoke ("eyeMotion", 0.5f);
			}			
		}
		
	}

	/// <summary>
	/// Restores the starting state that Start sets up and schedules logoAni again.
	/// </summary>
	void replay ()
	{
		sprite_1.fillAmount = 0;
		sprite_1.enabled = false;
		sprite_2.fillAmount = 0;
		sprite_2.enabled = false;
		sprite_3.fillAmount = 0;
		sprite_3.enabled = false;
		sprite_4.fillAmount = 0;
		sprite_4.enabled = false;
		sprite_5.enabled = false;
		sprite_6.enabled = false;
		sprite_7.enabled = false;
		sprite_8.enabled = false;
		sprite_9.enabled = false;
		sprite_10.enabled = false;

		startLogoAni = false;
		logoAniEnd= false;
		logoState = 1;

		Invoke ("logoAni", 2f);
	}

	void eyeMotion ()
	{
		// The logo2 sound plays 0.3 s and 0.6 s into the eye animation, and the scene change
		// follows at 1.5 s.
		sprite_5.GetComponent<Animation> ().Play ("logo_eye");
		Invoke ("eyeSnd", 0.3f);
		Invoke ("eyeSnd", 0.6f);
		Invoke ("logoAniEnded", 1.5f);
	}

	void eyeSnd ()
	{
		Singleton<AudioManager>.Instance.Play (Vars_logo.soundSource.getSnd ("logo2"));
	}

	void logoAniEnded ()
	{
		CSData.currScene = SceneName.TITLE;
		StartCoroutine("StartLoad");
	}

	IEnumerator StartLoad ()
	{
		AsyncOperation sync = Application.LoadLevelAsync ("02_title");
		
		// Yields once per frame until the async load finishes.
		while(!sync.isDone)
		{
			yield return true;
        }
	}
}
