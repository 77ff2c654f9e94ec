/*
 * Handles the buttons of the custom-map result popup. `OnBtnMsg` maps button ids 0–3 to exiting to
 * the map store, closing the window after sending like data, replaying, or leaving from the
 * lack-of-heart window. Exiting and replaying both depend on the stored "heart" count. Replay
 * reads the replay button's sprite name to choose between a paid replay, an ad, or a free replay.
 * `ReplayProcess` then refreshes the server-side counts and rebuilds the stage in a fixed disable,
 * init, enable order.
 */
using UnityEngine;

public class MapStoreResultController : MonoBehaviour 
{
    public GameObject resultWindow;
    public GameObject lackHeartWindow;
    public GameObject success;

    public void OnBtnMsg(int btn_id)
    {
        CSData.playSound("snd_click",1);
        // The success object is hidden for every id, including unknown ids that otherwise do
        // nothing.
        success.SetActive(false);
        switch (btn_id)
        {
            case 0:
                CSData.gameState = GameState.GameOver;
                GameObject.Find ("UI Root_Result/Popup").transform.FindChild("BlackBack").gameObject.SetActive(true);
                resultWindow.SetActive(false);

                // The key defaults to 5 hearts. Only 2 or more hearts exit directly; with exactly
                // 1 heart the ad or refill path is taken instead.
                if(SecurityPlayerPrefs.GetInt("heart", 5) > 1)
                {
                    GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore (GameMode.SHARE_PLAY);//exit game to map store.
                }
                else
                {
                    if(GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
                    {
                        GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
                    }
                    else 
                    {
                        // With no ad ready, hearts are refilled to "maxHeart" (or
                        // `CSData.MAXHEART`) so the player can still leave.
                        SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART));
                        GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore (GameMode.SHARE_PLAY);//exit game to map store.
                    }
                }
                GameObject.Find ("UI Root_Top").transform.FindChild("Camera").gameObject.SetActive(false);
                break;

            case 1:
                GameObject.Find ("UI Root_Result/Popup").transform.FindChild("BlackBack").gameObject.SetActive(true);

                GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendLikeData();
                GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadPlayCountData();
                // Sets the time scale back to 1 so scaled time runs again after the popup closes.
                Time.timeScale = 1;
                resultWindow.SetActive (false);
                break;

            case 2:
                ClickReplayButton();
                break;

            case 3:
                lackHeartWindow.SetActive(false);
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore (GameMode.SHARE_PLAY);//exit game to map store.
                GameObject.Find ("UI Root_Top").transform.FindChild("Camera").gameObject.SetActive(false);
                break;

            default:
                break;
        }
    }

    void ClickReplayButton()
    {
        // The sprite name encodes the replay mode. Any name other than the three listed skips
        // straight to resetting the time scale and closing the window.
        if (resultWindow.transform.FindChild("Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay1"))//(1)Normal Replay
        {
            ReplayProcess();
            // The heart is taken only after the stage is rebuilt. With no stored key, the default
            // of 5 leaves 4; "updateData" then tells DataManager to refresh.
            SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart",5)-1);
            GameObject.Find("DataManager").SendMessage("updateData");
        }
        else if (resultWindow.transform.FindChild("Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay2"))//(2)Heart is Empty.
        {
            GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
        }
        else if (resultWindow.transform.FindChild("Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay3"))//(3)Play Custom Map with no charge.
        {
            ReplayProcess();
        }
        // These two steps run after every branch, including the ad branch.
        Time.timeScale = 1;
        resultWindow.SetActive (false);
    }

    void ReplayProcess()
    {
        // Play counts and like data are refreshed before the stage is rebuilt.
        GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadPlayCountData();
        GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendPlayCount();
        GameObject.Find("Stage").GetComponent<CustomMapDataController>().checkLikeData();
        CSData.eatenItem = null;
        // A fresh empty list is assigned so items collected in the previous run are not counted
        // again.
        CSData.eatenItem = new System.Collections.Generic.List<string>();
        GameObject.Find("Stage").GetComponent<MapEditorStageController>().DisableGamePlay();
        // `InitStage(false)` runs between disabling and re-enabling play, so the stage is rebuilt
        // while play is off.
        GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(false);
        GameObject.Find("Stage").GetComponent<MapEditorStageController>().EnableGamePlay();
        CSData.dieCountOnStage = 0;
        CSData.coinCountOnStage = 0;
        GameObject.Find ("UI Root").transform.FindChild("BackButton").gameObject.SetActive (true);
    }
}
