/*
 * On start, keeps its object across scenes, writes first-run defaults to SecurityPlayerPrefs when
 * isFirstGame is below 1, and restores the last stage page. It then auto-logs in to Google Play or
 * Game Center by message when the matching first-login flag is above 1, and finally loads owned
 * items through CSData.Load.
 */
using System.Text;

using UnionAssets.FLE;

using UnityEngine;

using Holoville.HOTween;



public class HeartController : MonoBehaviour 
{
	
	public HeartController()
    {
    }

	void Start () 
	{
		DontDestroyOnLoad (this.gameObject);

        #region 保存ナンバー確認、保存データの初期化
        // isFirstGame is set to 100 inside this block, so the defaults are written once and later
        // starts keep saved progress.
        if (SecurityPlayerPrefs.GetInt("isFirstGame", 0) < 1)
        {
			//チュートリアルでまだやってない
			SecurityPlayerPrefs.SetInt ("Tutorial", 0);

			SecurityPlayerPrefs.SetInt("isFirstGame", 100);
            SecurityPlayerPrefs.SetInt("coin", 200);
            SecurityPlayerPrefs.SetInt("gold", 0);
            SecurityPlayerPrefs.SetInt("heart", 5);
            SecurityPlayerPrefs.SetInt("maxHeart", CSData.MAXHEART);
            SecurityPlayerPrefs.SetInt("PlayStage", 1);
            SecurityPlayerPrefs.SetInt("PlayChallengeStage", 1);
            SecurityPlayerPrefs.SetInt("LastPlayPage", 1);
			SecurityPlayerPrefs.SetInt("ADCount", 0);
			SecurityPlayerPrefs.SetInt("MapCreatorCount", 0);
			SecurityPlayerPrefs.SetInt("ADCountMain", 0);
			SecurityPlayerPrefs.SetInt("ADCountMap", 0);
			SecurityPlayerPrefs.SetInt("LastPlayTime", 1);
			SecurityPlayerPrefs.SetInt("Score", 0);
			SecurityPlayerPrefs.SetInt("isFistGoogleLogin", 0);
        	SecurityPlayerPrefs.GetInt("isFistGameCenterLogin", 0);


			SecurityPlayerPrefs.SetString("PlayCount", "0");
			SecurityPlayerPrefs.SetString("DieCount", "0");
			SecurityPlayerPrefs.SetString("ChallengeDieCount", "0");
			SecurityPlayerPrefs.SetString("PlayChallengeCount", "0");

			
			//全9種類ボーナスを入手回数0で初期化
			StringBuilder initObtainBonus = new StringBuilder ();
			for (int i = 1; i <= 9; i++)
			{
				// Each bonus entry is its number followed by a 0 count, so the string reads
				// 10,20,...,90.
				initObtainBonus.AppendFormat ("{0}{1}", i, "0");
				if (i != 9) {
					initObtainBonus.Append (",");
				}
			}
			SecurityPlayerPrefs.SetString("ObtainBonus", initObtainBonus.ToString());

			//ステージ起始とそのスターを0にする
			StringBuilder initStarScore = new StringBuilder();
			for (int i = 0; i < 108; i++)
			{
				// Each entry is a three-digit stage number followed by a 0 star count, for example
				// stage 1 gives 0010 and stage 108 gives 1080.
				initStarScore.AppendFormat ("{0:000}{1}" , i + 1, "0");
				if (i != 107) {
					initStarScore.Append (",");
				}
			}
			Log.Write(initStarScore.ToString());
			SecurityPlayerPrefs.SetString("StarScore", initStarScore.ToString());
        } 

		CSData.currStagePage = SecurityPlayerPrefs.GetInt("LastPlayPage", 1);
		#endregion

		#region ゲームセンター、google play auto login
		if (Application.platform == RuntimePlatform.Android) {
			if(SecurityPlayerPrefs.GetInt("isFistGoogleLogin", 0) > 1){
				// SendMessage calls GoogleLogin on the object named GooglePlayGameManager.
				GameObject.Find("GooglePlayGameManager").SendMessage("GoogleLogin");
			}
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// GameCenterController.HandleAuthenticated stores 100 after the first successful
			// login, which makes this check pass on later starts.
			if (SecurityPlayerPrefs.GetInt ("isFistGameCenterLogin", 0) > 1) {
				GameObject.Find ("GameCenterManager").SendMessage ("GameCenterLogin");
			}
		}
		#endregion
		
		//ロード
		CSData.Load ();
	}

}
