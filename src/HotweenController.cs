/*
 * Runs the HOTween animations for the plus button's item menu, stage page slides, the back or exit
 * button, and the success screen's star rating, and saves the best star count per stage. Every
 * method looks its objects up by scene path on each call, so it depends on those names existing
 * when it runs. The only state kept between calls is the star array, filled by showStar. Opening
 * the menu chains through a tween callback that fans the items out, and the star rating runs as
 * nested coroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HotweenController : MonoBehaviour
{
	/// <summary>
	/// Holds the three star objects from the success screen, indexed 0 to 2 by showStar. Any index
	/// outside that range throws.
	/// </summary>
	GameObject[] star = new GameObject[3];
	
	void Start()
	{
		// Keeps this controller alive across scene loads, so HOTween is set up once in Start.
		DontDestroyOnLoad(gameObject);

		HOTween.Init(true, true, true);
	}

	void Update() 
	{
	}

	void OpenPlusMenu()
	{
		CSData.playSound ("snd_click", 1f);

		Log.Write("[click]OpenPlusMenu");

		// Whether ItemGroup is active decides the toggle: if it is inactive the menu opens,
		// otherwise ClosePlusMenu runs.
		if(!GameObject.Find("Button_Plus").transform.FindChild("ItemGroup").gameObject.activeSelf)
		{
			// The final argument true makes the move relative, shifting Play by -2 on x. When this
			// tween completes, OpenPlusMenuStepComplete fans the items out.
			HOTween.To(GameObject.Find("Button_Plus").transform.FindChild("Play"), 0.3f, new TweenParms().Prop("position", new Vector3(-2.0f, 0f, 0f), true).OnStepComplete(OpenPlusMenuStepComplete));
			// Unlike the Play tween, these values are absolute: Plus moves to a fixed point, turns
			// to 45 degrees and shrinks to 0.58.
			HOTween.To(GameObject.Find("Button_Plus").transform.FindChild("Plus"), 0.3f, new TweenParms().Prop( "position", new Vector3(0.925f  , -0.2225f, 0f), false).Prop("rotation", new Vector3(0f, 0f, 45f), false).Prop ("localScale", new Vector3(0.58f, 0.58f, 0.58f), false).Ease(EaseType.EaseInOutBack, 0.5f));
			GameObject.Find("Button_Plus").transform.FindChild("ItemGroup").gameObject.SetActive(true);
		}
		else
		{
			ClosePlusMenu();
		}
	}

	void OpenPlusMenuStepComplete()
	{
		// The items start 0.2 s apart, from Item04 at 0 s to Item01 at 0.6 s, each landing at its
		// own x on the row y = -0.46.
		moveItemMenu("Item04", 0.655f, 0.0f);
		moveItemMenu("Item03", 0.08f, 0.2f);
		moveItemMenu("Item02", -0.5f, 0.4f);
		moveItemMenu("Item01", -1.165f, 0.6f);
	}

	void moveItemMenu(string itemName, float distance, float delay)
	{
		HOTween.To(GameObject.Find("Button_Plus/ItemGroup").transform.FindChild(itemName), 0.2f, new TweenParms().Prop("position", new Vector3(distance, -0.46f, 0f), false).Ease(EaseType.EaseOutBack, 0.2f).Delay (delay));

		// Sets the TweenScale to run from 1.1 to 1.0. It is rewound and then enabled so the pop
		// plays again on every open.
		GameObject.Find ("Button_Plus/ItemGroup").transform.FindChild (itemName).GetComponent<TweenScale> ().from = new Vector3 (1.1f, 1.1f, 1.1f);
		GameObject.Find ("Button_Plus/ItemGroup").transform.FindChild (itemName).GetComponent<TweenScale> ().to = new Vector3 (1.0f, 1.0f, 1.0f);

		GameObject.Find ("Button_Plus/ItemGroup").transform.FindChild (itemName).GetComponent<TweenScale> ().ResetToBeginning ();
		GameObject.Find ("Button_Plus/ItemGroup").transform.FindChild (itemName).GetComponent<TweenScale> ().enabled = true;
	}


	void ClosePlusMenu()
	{
		CSData.playSound ("snd_click", 1f);

		Log.Write("[click]ClosePlusMenu");

		// Sends all four items back to x = -2.75 before the Play and Plus buttons return.
		resetItemMenu("Item01");
		resetItemMenu("Item02");
		resetItemMenu("Item03");
		resetItemMenu("Item04");
		HOTween.To(GameObject.Find("Button_Plus").transform.FindChild("Play"), 0.2f, new TweenParms().Prop("position", new Vector3(0f, -0.46f, 0f), false).Ease(EaseType.EaseOutBack));

		GameObject.Find ("Button_Plus").transform.FindChild ("Play").GetComponent<TweenScale> ().from = new Vector3 (1.1f, 1.1f, 1.1f);
		GameObject.Find ("Button_Plus").transform.FindChild ("Play").GetComponent<TweenScale> ().to = new Vector3 (1.0f, 1.0f, 1.0f);
		GameObject.Find ("Button_Plus").transform.FindChild ("Play").GetComponent<TweenScale> ().ResetToBeginning ();
		GameObject.Find ("Button_Plus").transform.FindChild ("Play").GetComponent<TweenScale> ().enabled = true;

		// Here the move and rotation are relative (-0.35, -0.24 and -45 degrees), while the scale
		// returns to an absolute 1.0.
		HOTween.To(GameObject.Find("Button_Plus").transform.FindChild("Plus"), 0.5f, new TweenParms().Prop( "position", new Vector3(-0.35f, -0.24f, 0f), true).Prop("rotation", new Vector3(0f, 0f, -45f), true).Prop ("localScale", new Vector3(1.0f, 1.0f, 1.0f), false).Ease(EaseType.EaseInOutBack, 0.5f));
		GameObject.Find ("Button_Plus").transform.FindChild ("ItemGroup").gameObject.SetActive(false);
	}

	void resetItemMenu(string itemName)
	{
		HOTween.To(GameObject.Find("Button_Plus/ItemGroup").transform.FindChild(itemName), 0.2f, new TweenParms().Prop("position", new Vector3(-2.75f, -0.46f, 0f), false).Ease(EaseType.EaseInOutBack));
	}

	void showNextPage(int stagePage)
	{
		Sequence seq = new Sequence();
		// The page name is "Page" plus a two-digit number, so a currStagePage of 3 finds "Page03".
		// The current page slides to x = -4 over 1 s. currStagePage is only read here, so it must
		// still name the page that is visible.
		seq.Append(HOTween.To(GameObject.Find("Page" + CSData.currStagePage.ToString("00")).transform, 1.0f, new TweenParms().Prop("position", new Vector3(-4f, 0f, 0f), false)));
		// The new page starts 0.2 s into the sequence and takes 0.5 s, so it is centred at 0.7 s,
		// before the old page has finished leaving.
		seq.Insert (0.2f, HOTween.To(GameObject.Find("Page" + stagePage.ToString("00")).transform, 0.5f, new TweenParms().Prop("position", new Vector3(0f, 0f, 0f), false)));
		seq.Play();
	}

	void showPrevPage(int stagePage)
	{
		Sequence seq = new Sequence();
		// Mirrors showNextPage, but the current page leaves to x = +4.
		seq.Append(HOTween.To(GameObject.Find("Page" + CSData.currStagePage.ToString("00")).transform, 1.0f, new TweenParms().Prop("position", new Vector3(4f, 0f, 0f), false)));
		seq.Insert (0.2f, HOTween.To (GameObject.Find ("Page" + stagePage.ToString ("00")).transform, 0.5f, new TweenParms ().Prop ("position", new Vector3 (0f, 0f, 0f), false)));
		seq.Play ();
	}

	void ShowScroll()
	{
		// The stage title waits 1 s and then eases in over 0.5 s.
		HOTween.To(GameObject.Find ("UI Root 2/Panel/StageTitle").transform, 0.5f, new TweenParms().Prop( "position", new Vector3(-0.125f, 0.025f, 0f), false).Ease(EaseType.EaseInOutBack, 0.5f).Delay(1.0f).OnStepComplete(ShowScrollStepComplete));
	}

	void ShowScrollStepComplete()
	{
	}

	void HideButton()
	{
		// The scene and game mode decide which button moves. Each branch raises its button to y =
		// 1.33 over 2 s after a 0.2 s delay, and ShowButton brings it back to y = 0.83.
		if(CSData.currScene == SceneName.MAP_SHARE)
		{
			HOTween.To(GameObject.Find ("UI Root/BackButton").transform, 2.0f, new TweenParms().Prop( "position", new Vector3(1.405f, 1.3299999f, 0f), false).Ease(EaseType.EaseInOutBack, 0.5f).Delay(0.2f));
		}
		else if(CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY)
		{
			HOTween.To(GameObject.Find ("UI Root/MapEditorPanel/SideMenu/MenuView/BackButton").transform, 2.0f, new TweenParms().Prop( "position", new Vector3(1.405f, 1.3299999f, 0f), false).Ease(EaseType.EaseInOutBack, 0.5f).Delay(0.2f));
		}
		else
		{
			HOTween.To(GameObject.Find ("UI Root/Panel/Buttons/Exit").transform, 2.0f, new TweenParms().Prop( "position", new Vector3(1.405f, 1.3299999f, 0f), false).Ease(EaseType.EaseInOutBack, 0.5f).Delay(0.2f));
		}
	}

	void ShowButton()
	{
		if(CSData.currScene == SceneName.MAP_SHARE)
		{
			HOTween.To(GameObject.Find ("UI Root/BackButton").transform, 2.0f, new TweenParms().Prop( "position", new Vector3(1.405f, 0.83f, 0f), false).Ease(EaseType.EaseInOutBack, 0.5f).Delay(0.2f));
		}
		else if(CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY)
		{
			HOTween.To(GameObject.Find ("UI Root/MapEditorPanel/SideMenu/MenuView/BackButton").transform, 2.0f, new TweenParms().Prop( "position", new Vector3(1.405f, 0.83f, 0f), false).Ease(EaseType.EaseInOutBack, 0.5f).Delay(0.2f));
		}
		else
		{
			HOTween.To(GameObject.Find ("UI Root/Panel/Buttons/Exit").transform, 2.0f, new TweenParms().Prop( "position", new Vector3(1.405f, 0.83f, 0f), false).Ease(EaseType.EaseInOutBack, 0.5f).Delay(0.2f));
		}
	}

	void showScore(UnityEngine.Object starPrefab)
	{
		StartCoroutine(showStars(starPrefab));
	}

	private IEnumerator saveScore(int score)
	{
		int index = 0;

		// StarScore holds one 5-character record per stage: a 3-digit stage number, then a 1-digit
		// star count at offset 3. For example, index 2 gives a record starting at 5 with its star
		// digit at 8.
		string oldScore = SecurityPlayerPrefs.GetString("StarScore", CSData.defaultScore);

		// For example, nextlevel 4 with lastStage 10 gives index 3. Once nextlevel passes
		// lastStage, index stays at lastStage. index must be at least 1, or Substring gets a
		// negative start.
		if(CSData.nextlevel < CSData.lastStage + 1)
			index = CSData.nextlevel - 1;
		else
			index = CSData.lastStage;

		int oldStars = Convert.ToInt32(oldScore.Substring((index - 1) * 5 + 3, 1));

		// The record is only rewritten when the new count beats the stored one, so a worse replay
		// keeps the best result.
		if(oldStars < score)
		{
			// index 3 with score 2 gives "0032", which replaces the record's first four
			// characters.
			string starScore = string.Format("{0:000}{1}", index, score);
			string newScore = oldScore.Replace(oldScore.Substring((index - 1) * 5, 4), starScore);
			Log.Write(newScore);
			SecurityPlayerPrefs.SetString("StarScore", newScore);
		}
		// All the work is done before this single yield, so the save finishes as soon as
		// StartCoroutine is called.
		yield return true;
	}

	private IEnumerator showStars(UnityEngine.Object starPrefab)
	{
		GameObject.Find ("SuccessCamera/Success/Score").transform.FindChild ("Hole").gameObject.SetActive (true);
		
		// No deaths with every coin collected earns 3 stars, no deaths with coins missed earns 2,
		// and any death earns 1. In share play the stars are shown but nothing is saved.
		if(CSData.dieCountOnStage < 1)
		{
			if(CSData.coinCountOnStage >= CSData.levelCoinCount)
			{ 
				if(CSData.gameMode != GameMode.SHARE_PLAY)
				{
					StartCoroutine (saveScore (3));
				}

				StartCoroutine(showStar(starPrefab, 0));
				// The second star follows 0.25 s after the first, and the third follows 0.5 s
				// after that.
				yield return new WaitForSeconds(0.25f);
				StartCoroutine(showStar(starPrefab, 1));
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(showStar(starPrefab, 2));
				yield return true;
			}
			else
			{
				if(CSData.gameMode != GameMode.SHARE_PLAY)
				{
					StartCoroutine (saveScore (2));
				}

				StartCoroutine(showStar(starPrefab, 0));
				yield return new WaitForSeconds(0.25f);
				StartCoroutine(showStar(starPrefab, 1));
				yield return true;
			}
		}
		else
		{
			if(CSData.gameMode != GameMode.SHARE_PLAY)
			{
				StartCoroutine (saveScore (1));
			}

			StartCoroutine(showStar(starPrefab, 0));
			yield return true;
		}
	}
	
	private IEnumerator showStar(UnityEngine.Object starPrefab, int index)
	{
		// Star objects are named from 1, so index 0 finds "Star1".
		star[index] = GameObject.Find ("SuccessCamera/Success/Score").transform.FindChild ("Star" + (index + 1)).gameObject;

		// Before the object is shown again, it is reset to scale 3 and fully transparent, so the
		// scale and colour tweens below always start from the same state.
		star[index].SetActive(false);
		star[index].transform.localScale = new Vector3(3.0f, 3.0f, 0f);
		star[index].GetComponent<Renderer>().material.color = new Color32(255, 255, 255, 0);
		star[index].SetActive(true);
		
		// Over 1 s the star settles elastically to scale 1 and fades to opaque white.
		HOTween.To(star[index].transform, 1f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 0f), false).Ease(EaseType.EaseOutElastic));
		HOTween.To(star[index].GetComponent<Renderer>().material, 1f, new TweenParms().Prop("color", Color.white));
		
		StartCoroutine(createEffect(starPrefab as GameObject, star[index].transform));
		yield return true;
	}
	
	private IEnumerator createEffect(GameObject starEffect, Transform parent)
	{
		// The effect is placed under the star's parent at the star's local position, so it sits
		// beside the star rather than inside it, and its name is the star's name plus "_effect".
		GameObject effect = Instantiate(starEffect, Vector3.zero, transform.rotation) as GameObject;
		effect.name = parent.name + "_effect";
		effect.transform.parent = parent.parent;
		effect.transform.localPosition = parent.localPosition;
		yield return true;
	}
}
