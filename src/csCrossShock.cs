/*
 * Talks to the cross-promotion web service and keeps its ad list alive across scenes. Every
 * request posts the user and app keys through iLoadWebText, and the numeric code sent with it
 * decides how OnLoadWebText reads the '|'-separated reply. A list reply rebuilds AdList and loads
 * each icon from disk or downloads it, a click reply opens a URL, and a reward reply adds gold and
 * fetches the list again. Icon downloads carry codes offset by _ADTexture, so OnLoadWebTexture can
 * find their list entry.
 */
using UnityEngine.iOS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections;

public class csCrossShock : MonoBehaviour
{

    /// <summary>
    /// Each request carries one of these codes, and the callbacks use it to choose their handling.
    /// Codes from _ADTexture up mark icon downloads with the list position added on, so entry 3
    /// travels as 10003.
    /// </summary>
    public enum eWebText
    {
        _Error = 0,
        _Click = 1,
        _Done = 2,
        _GetReward = 3,
        _GetList = 4,
        _GameFeed = 5,
        _RankingFeed = 6,
        _ADTexture = 10000
    }

    public string AppKey = "YOUR_APP_KEY";
    string UserKey = "SampleUser";
    string WebResult = string.Empty;

    string BaseIconUrl = "http://crossshock.com/Icon";
    string BaseUrl = "http://crossshock.com:9696/Client/";

    public List<adItem> AdList = new List<adItem>();

    /// <summary>
    /// Calls OnLoadWebTexture with the texture on success or with null on failure, then disposes
    /// the request.
    /// </summary>
    public IEnumerator iLoadWebTexture(int ReturnIndex, string TextureUrl)
    {
        WWW www = new WWW(TextureUrl);
        yield return www;

        if (www.error == null)
        {
            OnLoadWebTexture(true, ReturnIndex, www.texture);
        }
        else
        {
            OnLoadWebTexture(false, ReturnIndex, null);
        }
        www.Dispose();
    }

    /// <summary>
    /// Posts the form and passes the trimmed UTF-8 body, or the error text on failure, to
    /// OnLoadWebText.
    /// </summary>
    public IEnumerator iLoadWebText(int ReturnIndex, string TextureUrl, WWWForm wform)
    {
        WWW www = new WWW(TextureUrl, wform);
        yield return www;

        if (www.error == null)
        {
            OnLoadWebText(true, ReturnIndex, Encoding.UTF8.GetString(www.bytes).Trim());
        }
        else
        {
            OnLoadWebText(false, ReturnIndex, www.error);
        }
        www.Dispose();
    }

    /// <summary>
    /// Replaces UserKey with the device's Android ID through the Java bridge.
    /// </summary>
    private void GetAndroid_ID()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass Secure = new AndroidJavaClass("android.provider.Settings$Secure");
        UserKey = Secure.CallStatic<string>("getString", contentResolver, "android_id");
    }




    void Start()
    {

    }

    void Awake()
    {
        // Keeps this object and its AdList across scene loads; CrossShockListController finds it
        // by name.
        DontDestroyOnLoad(this);

        GetAndroid_ID();
        // GameStart is sent with the list code, so its reply is parsed as a list; the explicit
        // list request follows two seconds later.
        Get_GameStart();
        StartCoroutine("GetList", 2);
    }

    IEnumerator GetList(float delay)
    {
        yield return new WaitForSeconds(delay);

        Get_GetList();
    }

    public void OnApplicationPause(bool pause)
    {
        if (!pause) //홈>복귀 (이때 제대로 작동 됨)
        {
            // Checks for a reward each time the app returns from the background.
            Get_RewardCheck(1);
        }
    }



    void OnLoadWebTexture(bool Sucess, int ReturnIndex, object ReturnValue)
    {
        eWebText WebText = (eWebText)ReturnIndex;
        Log.Write(string.Format("{0}] OnLoadWebTexture:{1}", Sucess, WebText));

        if (Sucess == false)
        {
            Log.Write(string.Format("[Error] OnLoadWebTexture:{0}", WebText));
            return;
        }

        // Subtracting _ADTexture turns the code back into the list position (10003 - 10000 = 3).
        // The icon is written to persistent storage under its IconName before the texture is
        // attached.
        string filename = Application.persistentDataPath + '/' + AdList[ReturnIndex - (int)eWebText._ADTexture].IconName;
        SaveTextureFile(filename, (Texture2D)ReturnValue);

        AdList[ReturnIndex - (int)eWebText._ADTexture].Texture = ReturnValue as Texture2D;
    }

    public static void SaveTextureFile(string fileName, Texture2D SaveImage)
    {
        //Texture2D 타입인 texture를 byte[]형식으로 인코딩한다.
        byte[] bytes = SaveImage.EncodeToPNG();

        //지정한 경로에, 지정한 이름으로, 인코딩된 이미지를 저장한다.
        System.IO.File.WriteAllBytes(fileName, bytes);
    }

    public static Texture2D LoadTextureFile(string fileName)
    {
        // The 4×4 size is only a starting size; LoadImage resizes the texture to the stored image,
        // and null comes back when the bytes do not decode.
        Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        byte[] bytes = System.IO.File.ReadAllBytes(fileName);
        if (!texture.LoadImage(bytes))
            return null;

        return texture;
    }

    void OnLoadWebText(bool Sucess, int ReturnIndex, object ReturnValue)
    {
        string ReturnV = ((string)ReturnValue);
        eWebText WebText = (eWebText)ReturnIndex;


        ReturnV = ReturnV.Trim();
        // WebResult keeps the last reply, including error text from a failed request.
        WebResult = ReturnV;

        if (Sucess == false)
        {
            Log.Write(string.Format("[Error] OnLoadWebText:{0} / {1}", WebText, ReturnV));
            return;
        }

        Log.Write(string.Format("OnLoadWebText:{0} / {1} / {2}", WebText, Sucess, ReturnV));



        string[] item = ReturnV.Split('|');

        switch (WebText)
        {
            case eWebText._GetList:
                Log.Write("OnLoadWebText:Log 출력");

                // Every list reply, successful or not, empties the list before refilling it.
                AdList.Clear();

                if (item[0].Equals("1")) // 정상적인 호출인 경우
                {
                    CSData.CrossShockResult = string.Empty;

                    for (int i = 1; i < item.Count(); i++)
                    {
                        if (item[i].Trim().Length < 5)
                        {
                            continue; // PHP Null값이 넘어왔을 경우 에러 방지
                        }

                        AdList.Add(new adItem(item[i]));

                        // An icon already saved on disk is loaded at once; otherwise it is
                        // downloaded and attached later by OnLoadWebTexture.
                        string filename = Application.persistentDataPath + '/' + AdList[AdList.Count() - 1].IconName;
                        if (!System.IO.File.Exists(filename))
                        {
                            RevEventImage(AdList.Count() - 1, AdList[AdList.Count() - 1].IconName);
                        }
                        else
                        {
                            AdList[AdList.Count() - 1].Texture = LoadTextureFile(filename);
                        }
                    }
                }
                else
                {
                    // On failure the third field is kept in CSData.CrossShockResult, which a
                    // successful reply clears.
                    CSData.CrossShockResult = item[2];
                }
                break;

            case eWebText._Click:
                // The second field of a click reply is the URL to open.
                Application.OpenURL(item[1]);
                break;

            case eWebText._GetReward:
                // A status of 100 in the second field grants 2 gold. The DataManager labels are
                // refreshed only in the opening scene, and the list is fetched again.
                if (item[1] == "100")
                {
                    SecurityPlayerPrefs.SetInt("gold", SecurityPlayerPrefs.GetInt("gold", 0) + 2);

                    if (CSData.currScene == SceneName.OPENING)
                    {
                        GameObject.Find("DataManager").SendMessage("updateData");
                    }
                    Get_GetList();
                }
                break;
        }
    }

    public void RevEventImage(int index, string FileName)
    {
        StartCoroutine(iLoadWebTexture((int)eWebText._ADTexture + index, BaseIconUrl + "/" + FileName));
    }


    #region ADMethod

    /// <summary>
    /// Every request carries UserKey and AppKey, so the device ID is sent only after GetAndroid_ID
    /// has run.
    /// </summary>
    public void BaseData(WWWForm wform)
    {
        wform.AddField("UserKey", UserKey);
        wform.AddField("AppKey", AppKey);
    }

    public void Get_GetList()
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        StartCoroutine(iLoadWebText((int)eWebText._GetList, BaseUrl + "GetList.aspx", wform));
    }

    public void Get_GameStart()
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        StartCoroutine(iLoadWebText((int)eWebText._GetList, BaseUrl + "GameStart.aspx", wform));
    }

    public void Get_Click(string DestAppKey)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("DestAppKey", DestAppKey);
        StartCoroutine(iLoadWebText((int)eWebText._Click, BaseUrl + "Click.aspx", wform));
    }

    public void Get_RewardCheck(int RewardClear)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("RewardClear", RewardClear);
        StartCoroutine(iLoadWebText((int)eWebText._GetReward, BaseUrl + "RewardCheck.aspx", wform));
    }

    public void Get_GameFeed(int FeedType, string GameFeed)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("GameFeed", GameFeed);
        StartCoroutine(iLoadWebText((int)eWebText._GameFeed, BaseUrl + "GameFeed.aspx", wform));
    }

    public void Get_RankingFeed(int RankingFeed)
    {
        WWWForm wform = new WWWForm();
        BaseData(wform);
        wform.AddField("RankingFeed", RankingFeed);
        StartCoroutine(iLoadWebText((int)eWebText._RankingFeed, BaseUrl + "RankingFeed.aspx", wform));
    }

    #endregion

    private void OnGUI()
    {
    }
}
