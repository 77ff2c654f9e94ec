/*
 * Holds the game's shared static state and constants, read and written by the scene controllers,
 * along with helpers for sound, layers and money. Money is kept in SecurityPlayerPrefs as two
 * integers, coin and gold, where one gold is worth BASEMONEYUNIT coins, and calculateCoin and
 * checkGold both work on that combined total. Owned items and settings are saved as base64 text of
 * BinaryFormatter output, and loading limits the types it will create through SaveDataBinder.
 * playSound reads settingInfo, whose default Sound value is false, so sounds stay silent until
 * SettingInfo.Load or other code sets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class CSData
{
    //速度・サイズ
	public const int MAXHEART = 5;
	/// <summary>
	/// Coins per gold: calculateCoin and checkGold value the stored money as gold * 1000 + coin.
	/// </summary>
	public const int BASEMONEYUNIT = 1000;
	public const int MAXADCOUNT = 20;
	public const int MAX_MAIN_ADCOUNT = 3;
	public const int MAX_CREATE_ADCOUNT = 10;
	public const int MAX_FREE_CREATE_MAP_COUNT = 2;

	/// <summary>
	/// These row and column limits equal MAX_HEIGHT (16) and MAX_WIDTH (24) below.
	/// </summary>
	public const int MAX_ROW_COUNT = 16;
	public const int MAX_COL_COUNT = 24;
	//マップ最大サイズ
	public const int MAX_WIDTH = 24;
	public const int MAX_HEIGHT = 16;
	//GUI用           
	public static int timeValue = 0;
	public static GUIStyle styleFont;
	//ゲームの状態
	public static bool isADForPlayingChallengeGame = false;
	public static int challengeHeart = 1;
	
	/// <summary>
	/// Holds 108 comma-separated four-digit values stepping by 10, from 0010 to 1080, the same
	/// count as lastStage.
	/// </summary>
	public static string defaultScore = "0010,0020,0030,0040,0050,0060,0070,0080,0090,0100,0110,0120,0130,0140,0150,0160,0170,0180,0190,0200,0210,0220,0230,0240,0250,0260,0270,0280,0290,0300,0310,0320,0330,0340,0350,0360,0370,0380,0390,0400,0410,0420,0430,0440,0450,0460,0470,0480,0490,0500,0510,0520,0530,0540,0550,0560,0570,0580,0590,0600,0610,0620,0630,0640,0650,0660,0670,0680,0690,0700,0710,0720,0730,0740,0750,0760,0770,0780,0790,0800,0810,0820,0830,0840,0850,0860,0870,0880,0890,0900,0910,0920,0930,0940,0950,0960,0970,0980,0990,1000,1010,1020,1030,1040,1050,1060,1070,1080";

    public static bool testMode = false;
    public static bool recordMode = false;
    public static bool recording = false; 
    //admob設定
    public static bool adGGOn = false;
    public static bool logOn = false;
    //chartboost
	public static bool isDisplayedChartBoost = false;

    //googleマーケット評価画面
    public static bool isDisplayedOpenClick = false;

    public static int lastStage = 108;
    public static int currStagePage = 1;
    public static int currStage = 1;
    public static int playStagePage = 0;

	public static string currentLikeState = string.Empty ;

	public static string CrossShockResult = string.Empty ;
	//広告関連
	public static float showingUnityADInterval = 1f;

	public static bool IsShowingUnityADOnGame = false;
	public static bool ISShowingUnityAD = false;
	public static float monitoringInterval = 1f;	//--１秒ごとに呼ばれる--
	public static int chargeTime = 0;
	public static int chargeUnitTime = 10;		//--10秒カウントでチャージ--
	public static bool isTimerOn = false;
	

	
	//オプションは初期起動で必要です
	public static SettingInfo settingInfo;
    //ゲームオブジェクトが取ったアイテムリスト
    //レベルの中で一回取ったら、後リプレイ回数あっても、増えない
	public static List<string> eatenItem = new List<string>();
    //ストアなどで購入した商品：設定に保存
	public static List<Item> ownItems = new List<Item>();


    //シーンの変遷：OPENING、MAINED、PLAYに
    public static SceneName prevScene = SceneName.INTRO;
	public static SceneName currScene = SceneName.INTRO;
	public static GameMode gameMode = GameMode.NORMAL;
	public static GameState gameState = GameState.Init;
	public static bool isTestDone = false;
	

	public static int dieCountOnStage = 0;	//--ステージ上での死んだ回数--
	public static int coinCountOnStage = 0;	//--ステージ上でのコイン総数--
	public static int levelCoinCount = 0;	//--ステージ上でのコイン総数--
	
	public static int replayCount = 0 ;	//--リプレイ回数--
	public static int obtainedCoin = 0 ;	//--入手できたコイン数--
	public static int obtainedPelmeni = 0 ;	//--入手できたピルメニ数--巨大グラームマシーン数--
	public static int ChallengeDeadTimes = 0 ;	//--チャレンジの中の死亡数--
	public static float ChallengePlayTime = 0.0f ;	//--チャレンジの中のプレイ時間--
	
	
	public static int nextlevel = 1;
	public static int replayCoin = 100 ;
	public static string[] errMessage = new string[10];

	public static CustomMapItem selectedCustomMapItem = new CustomMapItem ();
	public static int MaxMapCoinCount = 10;	//-- マップごとのハッピースパンマックス数 --
	public static int useMapCoinCount = 0;	//-- マップごとのマップ上ハッピースパン利用数 --
	public static string customMapName  = String.Empty;
	public static string customMapUserName  = String.Empty;

	public static bool isFavorateSearch = false;


	/// <summary>
	/// Sets the named layer on trans first and then, depth first, on every descendant.
	/// </summary>
	public static void ChangeLayersRecursively( Transform trans, string name )
	{
		trans.gameObject.layer = LayerMask.NameToLayer( name );
		foreach( Transform child in trans ) {
			CSData.ChangeLayersRecursively( child, name );
		}
	}



    /// <summary>
    /// 音を再生　clipNameはAudioClipの名称、volumnは0～1の間で指定
    /// </summary>
	public static void playSound( string clipName, float volumn = 1f ) {
		// Skipped while settingInfo.Sound is false, which includes any time before settings are
		// loaded, since the struct's default is false.
		if(CSData.settingInfo.Sound){
			AudioManager.Instance.Play(Vars.soundSource.getSnd(clipName),volumn);
		}
	}




    #region ステージクリアした時の通貨計算
    /// <summary>
    /// 通貨計算：isIncreaseならコインを増やし、そうでなければ所持金から減らす
    /// </summary>
	public static void calculateCoin( bool isIncrease, int value )
	{
		if (isIncrease)
		{
			// Worked example: coin 950 plus value 100 gives 1050, which stores coin 50 and adds
			// one gold.
			int tempCoin = SecurityPlayerPrefs.GetInt("coin", 0) + value;
			//１０００保持数超えたらgoldに変換する
            if (tempCoin >= BASEMONEYUNIT)
            {
                SecurityPlayerPrefs.SetInt("coin", tempCoin - BASEMONEYUNIT);
                SecurityPlayerPrefs.SetInt("gold", SecurityPlayerPrefs.GetInt("gold", 0) + 1);
            }
            else
            {
                SecurityPlayerPrefs.SetInt("coin", tempCoin);
            }
		}
		else{
			int gold = SecurityPlayerPrefs.GetInt("gold", 0);
			int coin = SecurityPlayerPrefs.GetInt("coin", 0) ;

			// Subtraction works on the combined total, which is then split back: gold 2, coin 300
			// and value 500 give 1800, stored as gold 1 and coin 800.
			int newCash = gold * CSData.BASEMONEYUNIT + coin - value ;
            SecurityPlayerPrefs.SetInt("gold", newCash / CSData.BASEMONEYUNIT);
            SecurityPlayerPrefs.SetInt("coin", newCash % CSData.BASEMONEYUNIT);
		}
	}

    /// <summary>
    /// 所持金足りるか
    /// </summary>
    public static bool checkGold(int price)
    {
        bool isChargeSucceed = false;

        //金足りる
        if (SecurityPlayerPrefs.GetInt("gold", 0) * BASEMONEYUNIT + SecurityPlayerPrefs.GetInt("coin", 0) >= price)
        {
            Log.Write("[Store] enough coin.");
            isChargeSucceed = true;
        }

        //金足りない
        else
        {
            Log.Write("[Store] lack coin.");
        }
        return isChargeSucceed;
    }
    #endregion

    #region 端末内現在時刻取得
    public static int checkCurrentTime()
    {
        int result = 0;
        // Whole seconds since the Unix epoch in UTC, truncated to int.
        result = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        Log.Write(string.Format("CurrentTimeSecond:{0}", result));
        return result;
    }
    #endregion

    #region 所持アイテムの保存・読込
    public static void Save()
    {
        var bf = new BinaryFormatter();
        var mem = new MemoryStream();

        bf.Serialize(mem, CSData.ownItems);
        // The list is stored as base64 text under the key ownItems, and Load reverses this.
        SecurityPlayerPrefs.SetString("ownItems", System.Convert.ToBase64String(mem.GetBuffer()));
    }

    public static void Load()
    {
        var s = SecurityPlayerPrefs.GetString("ownItems", string.Empty);
        // With no saved value, ownItems keeps its current contents, which is the empty list from
        // its initializer unless other code has changed it.
        if (!String.IsNullOrEmpty(s)) {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder must be set before Deserialize so that only the whitelisted types are
            // created.
            bf.Binder = new SaveDataBinder();
            // A stored value that is not valid base64 makes FromBase64String throw
            // FormatException.
            MemoryStream mem = new MemoryStream(System.Convert.FromBase64String(s));

            CSData.ownItems = (List<Item>)bf.Deserialize(mem);
        } else {
            Log.Write("ownItems is empty.");
        }
    }

    /// <summary>
    /// 保存データとして読み込める型を制限する
    /// </summary>
    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the assembly-qualified name; a type that cannot be found gives null and
            // falls through to the exception.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            // Item[] is listed because a List<Item> serializes its items as an internal array.
            if (type == typeof(SettingInfo) || type == typeof(Item) || type == typeof(Item[]) || type == typeof(List<Item>)) {
                return type;
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
    #endregion

    #region 設定保存用構造体
    /// <summary>
    /// 設定保存用構造体
    /// </summary>
    [Serializable]
    public struct SettingInfo
    {
        public bool BGM;
        public bool Sound;

        /// <summary>
        /// Saves the static CSData.settingInfo rather than this instance, so the result is the same
        /// whichever copy it is called on; the value goes under the key Setting.
        /// </summary>
        public void Save()
        {
            var bf = new BinaryFormatter();
            var mem = new MemoryStream();

            bf.Serialize(mem, CSData.settingInfo);
            SecurityPlayerPrefs.SetString("Setting", System.Convert.ToBase64String(mem.GetBuffer()));
        }

        /// <summary>
        /// Writes into the static CSData.settingInfo; because SettingInfo is a struct, any copy
        /// held elsewhere is not updated.
        /// </summary>
        public void Load()
        {
            //Setting を取得
            var s = SecurityPlayerPrefs.GetString("Setting", string.Empty);
			if (!String.IsNullOrEmpty(s)) {
				//空じゃなければ Deserializeして呼び出す
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new SaveDataBinder();
				MemoryStream mem = new MemoryStream(System.Convert.FromBase64String(s));

				// Uses the same type whitelist as CSData.Load.
				CSData.settingInfo = (SettingInfo)bf.Deserialize(mem);

			} else {
				//空の場合は　初期化する
				CSData.settingInfo.BGM = true;
				// With nothing saved, music and sound both default to on, and this is what later
				// lets playSound play.
				CSData.settingInfo.Sound = true;
			}
		}
	}
	#endregion

	#region アイテム用構造体
	/// <summary>
	/// アイテム用構造体
	/// </summary>
	[Serializable]
	public struct Item {
		public string id;
		public int count;
		public DateTime purchseDate;
		public int validity; //有効期限
	}

    #endregion
}
