/*
 * Keeps heart refills going while the app is in the background. On pause, it saves the current
 * Unix time, works out how long until hearts are full, and schedules an Android local notification
 * through a Java class. On resume, it credits the hearts earned during the absence and then resets
 * the alarm. Its state lives in the SecurityPlayerPrefs keys "LastPlayTime", "heart" and
 * "maxHeart". The object survives scene loads, so it sees every pause and resume.
 */
using UnityEngine;
using System;

public class PushAlarmController : MonoBehaviour {

	AndroidJavaObject nativeObj;

	// Use this for initialization
	void Start () {
		GameObject.DontDestroyOnLoad(this.gameObject);
	}

	// Update is called once per frame
	void Update () {
	}


	void resetAlarm(){
		if(Application.platform == RuntimePlatform.Android){
			// The Java object is created lazily, and only on Android.
			if(nativeObj==null){Log.Write ("nativeObj == null");nativeObj = new AndroidJavaObject("com.dravalix.localpush.AlarmReceiver");}
			nativeObj.CallStatic("resetAlarm",0);
			Log.Write("[Push] pushTimer reset.");
		}
	}

	void sendAlarm(){
		if(Application.platform == RuntimePlatform.Android){
			if(nativeObj==null){nativeObj = new AndroidJavaObject("com.dravalix.localpush.AlarmReceiver");}
			// The timestamp is saved before scheduling, so checkTimeSpan measures elapsed time
			// from this pause.
			SecurityPlayerPrefs.SetInt("LastPlayTime",checkCurrentTime());
			Log.Write("[Push] pushTimer start.");
			// Time until full is the missing hearts times the unit. For example, maxHeart 5, heart
			// 2 and unit 300 give 900 seconds. A full stock gives 0 or less.
			CSData.chargeTime = ((SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART) - SecurityPlayerPrefs.GetInt ("heart",0)) * CSData.chargeUnitTime);
			nativeObj.CallStatic("startAlarm", "BCZ", "BCZ", "하트가 모두 충전되었어요.\n 빨리 와 주세요~!!", CSData.chargeTime);
			Log.Write("[Push] chargeTime: " + CSData.chargeTime  + "=(" + SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART) + "-" + SecurityPlayerPrefs.GetInt ("heart",0) + ")*" + CSData.chargeUnitTime);
		}
	}

	int checkCurrentTime(){
		int lastPlayTimeSecond = 0;
		DateTime timeStartReference = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc );
		// Seconds since the Unix epoch, truncated to int.
		lastPlayTimeSecond = (int)(DateTime.UtcNow - timeStartReference).TotalSeconds;
		Log.Write(string.Format("[Push] lastPlayTimeSecond:{0}",lastPlayTimeSecond));
		return lastPlayTimeSecond;
	}


	void OnApplicationPause(bool pause){
		if(pause)
		{
			Log.Write("[Push] pause game.");
			sendAlarm();
		
		}
		else
		{
			Log.Write("[Push] restart game.");
			// Hearts are credited before the alarm is reset, so the saved LastPlayTime is still
			// the pause time.
			checkTimeSpan();
			resetAlarm();
		
		}
	}
	
	void checkTimeSpan(){
		DateTime timeStartReference = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc );
		// With no saved time, the default 0 makes the elapsed span the whole time since 1970, so
		// hearts refill fully.
		timeStartReference = timeStartReference.AddSeconds( SecurityPlayerPrefs.GetInt("LastPlayTime", 0) );
		
		TimeSpan timeoffset = DateTime.UtcNow - timeStartReference;
		int timeSpanInSecond = (int)timeoffset.TotalSeconds;
		
		// A stored maxHeart below 1 is restored to the default before any heart math uses it.
		if(SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART)<1)
			SecurityPlayerPrefs.SetInt("maxHeart",CSData.MAXHEART);
		
		CSData.chargeTime = ((SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART) - SecurityPlayerPrefs.GetInt ("heart",0)) * CSData.chargeUnitTime);
		if(timeSpanInSecond >= CSData.chargeTime){
			
			// Only raises the count, so a stock already above maxHeart is left as it is.
			if(SecurityPlayerPrefs.GetInt ("heart",0) < SecurityPlayerPrefs.GetInt ("maxHeart",CSData.MAXHEART) )
				SecurityPlayerPrefs.SetInt ("heart",SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART));
			
			
		}
		else{
			// Each full unit of elapsed time adds one heart. For example, 700 seconds with a
			// 300-second unit adds 2, and the total is capped at maxHeart.
			int additionalHeart = Mathf.FloorToInt(timeSpanInSecond / CSData.chargeUnitTime); 
			int heart = SecurityPlayerPrefs.GetInt ("heart",0) + additionalHeart;
			SecurityPlayerPrefs.SetInt ("heart",(heart>SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART)?
			                                     SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART):heart)  );
		}
		
		// Only the opening and map scenes are told to refresh, via updateData on the DataManager
		// object.
		if(CSData.currScene == SceneName.OPENING || CSData.currScene == SceneName.MAP){
			GameObject.Find("DataManager").SendMessage("updateData");
		}
	}
}
