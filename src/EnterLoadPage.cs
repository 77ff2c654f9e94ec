/*
 * Drives the title loading screen. After a short pause it counts about six seconds while now and
 * then showing a rising percentage, then loads the next scene asynchronously and maps load
 * progress onto the rest of the percentage. CSData records the title scene on entry and the
 * opening scene once loading ends.
 */
using UnityEngine;
using System.Collections;

public class EnterLoadPage : MonoBehaviour 
{
    public string _nextSceneName = "03_opening";
    public UISlider ScriptPercent;
    public UILabel textScript;

    private AsyncOperation async = null;

	
	// Use this for initialization
	IEnumerator Start () 
    {

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            OpenClikManager.instance.Request(OpenClikManager.AdType.NONE);
        }


        GameObject.Find("GooglePlayGameManager").SendMessage("LogGoogleScreen", "Title");
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(Delay());

		// 씬 쿠키 정보 입력
		CSData.prevScene = SceneName.INTRO;
		CSData.currScene = SceneName.TITLE;                                                                                                          
	}
    float sec = 0;
    float tick = 0;
    IEnumerator Delay()
    {
        while(true)
        {
            // Random.Range(0, 100) hits 5, 25, 45, 65 or 85 in about 5% of frames, so the label
            // updates only now and then; with sec 3 and tick 0.6 it reads 15 + 3 = 18%.
            if (Random.Range(0, 100) % 20 == 5)
            {
                textScript.text = (sec * 0.5f * 10 + Mathf.RoundToInt(tick * 0.5f * 10)).ToString() + "%";
            }
            // sec grows only after tick passes 1, so loading starts once sec reaches 6, a little
            // over six seconds in.
            if(sec > 5)
            {
                StartCoroutine("StartLoad", _nextSceneName);
                break;
            }
            if(tick > 1)
            {
                sec++;
                tick = 0;
            }
            else
            {
                tick += Time.deltaTime;
            }
            yield return null;
        }
    }

    public IEnumerator StartLoad(string strSceneName)
    {
        AsyncOperation async = Application.LoadLevelAsync(strSceneName);

        while (!async.isDone)
        {
            float p = async.progress * 50f;
            int pRounded = Mathf.RoundToInt(p);
            ScriptPercent.value = async.progress;
            textScript.text = (50 + pRounded).ToString() + "%";

            // Progress 0.8 maps to 40 and shows 90%; from there the label jumps to 100% and the
            // loop stops waiting, while the scene load itself continues.
            if (pRounded >= 40)
            {
                textScript.text = "100%";
                break;
            }
            yield return null;
        }

        CSData.prevScene = SceneName.TITLE;
        CSData.currScene = SceneName.OPENING;
    }

	void Update () 
    {

    }
}
