/*
 * Sends map-store requests to a web server and applies the replies to shared game state and the
 * UI. Each public request method fills the shared dic with form fields, posts it through WWWHelper
 * with a numeric request id, and then clears dic. The reply arrives later in OnHttpRequest, which
 * switches on that id to decide how to read it. Most requests read CSData.selectedCustomMapItem,
 * so a map must be selected first. Start must also have run, so that helper is set and the reply
 * handler is subscribed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class CustomMapDataController : MonoBehaviour {

	/// <summary>
	/// Shared request helper, set in Start. Every send method dereferences it, so calling one
	/// before Start throws a NullReferenceException.
	/// </summary>
	private WWWHelper helper;
	/// <summary>
	/// Reused for each row built while handling a list reply (id 100). Each row gets a newly
	/// constructed item, and that new item is what goes into the store list.
	/// </summary>
	private CustomMapItem customMapItem;
	private List<JSONClass> data = new List<JSONClass>();

	private string loadUrl = "http://mapserver.example/bouncezombie/loadMapData_like.php";
	private string saveUrl = "http://mapserver.example/bouncezombie/saveMapData.php";
	private string checkRatingUrl = "http://mapserver.example/bouncezombie/checkRatingData.php";
	private string ratingUrl = "http://mapserver.example/bouncezombie/saveRatingData.php";
	private string playCountUrl = "http://mapserver.example/bouncezombie/savePlayCountData.php";
	private string loadPlayCountUrl = "http://mapserver.example/bouncezombie/loadPlayCountData.php";
	private string favorateUrl = "http://mapserver.example/bouncezombie/saveFavorateData.php";
	private string likeUrl = "http://mapserver.example/bouncezombie/saveLikeData.php";
	private string checkLikeUrl = "http://mapserver.example/bouncezombie/checkLikeData.php";
	private string savePlayScoreUrl = "http://mapserver.example/bouncezombie/savePlayScoreData.php";
	private string loadPlayScoreUrl = "http://mapserver.example/bouncezombie/loadPlayScoreData.php";
	/// <summary>
	/// These two values go into every request's server and section fields, and neither is changed
	/// in this class.
	/// </summary>
	private string server = string.Empty;
	private string section = "2";
	
    /// <summary>
    /// Form fields for the next post. All request methods share it, so it must be empty on entry:
    /// Dictionary.Add throws ArgumentException on a key that is already present. That is why each
    /// method ends with Clear.
    /// </summary>
    private IDictionary<string, string> dic = new Dictionary<string, string>();

    /// <summary>
    /// Set once, when the class is first initialized, not per instance.
    /// </summary>
    public static DateTime currTime = DateTime.Now;
    
    /// <summary>
    /// Subscribes OnHttpRequest to the helper's event. OnDestroy removes the subscription, so a
    /// destroyed controller gets no further replies.
    /// </summary>
    void Start()
    {
        helper = WWWHelper.Instance;
        helper.OnHttpRequest += OnHttpRequest;
    }

    /// <summary>
    /// Requests the map list sorted by like count. Every list load uses id 100, so its reply
    /// replaces the store list in OnHttpRequest. The other LoadBlockDataBy methods differ only in
    /// the sort value.
    /// </summary>
    public void LoadBlockDataByLikeCount()
    {
        dic.Add("load", "1");
        dic.Add("sort", "like");
        dic.Add("server", server);
		dic.Add("section", section);
        helper.post(100, loadUrl, dic);
        dic.Clear();       
    }


    public void LoadBlockDataByNew()
    {
        dic.Add("load", "1");
        dic.Add("sort", "date");
		dic.Add("server", server);
		dic.Add("section", section);
        helper.post(100, loadUrl, dic);
        dic.Clear();       
    }

    public void LoadBlockDataByRating()
    {
        dic.Add("load", "1");
        dic.Add("sort", "rating");
		dic.Add("server", server);
		dic.Add("section", section);
        helper.post(100, loadUrl, dic);
        dic.Clear();       
    }

    public void LoadBlockDataByPlayCount()
    {
        dic.Add("load", "1");
        dic.Add("sort", "playcount");
		dic.Add("server", server);
		dic.Add("section", section);
        helper.post(100, loadUrl, dic);
        dic.Clear();       
    }

    /// <summary>
    /// Reloads the selected map by id under request 401. The reply overwrites the selected item's
    /// fields and updates the like and play count labels.
    /// </summary>
    public void LoadPlayCountData()
    {
        dic.Add("load", "1");
		dic.Add("mapid", CSData.selectedCustomMapItem.MapID);
		dic.Add("server", server);
		dic.Add("section", section);
        helper.post(401, loadPlayCountUrl, dic);
        dic.Clear();       
    }

    /// <summary>
    /// Asks for this user's score on the selected map (id 701); the reply sets the preview stars.
    /// </summary>
    public void LoadPlayScoreData()
    {
        dic.Add("load", "1");
		dic.Add("server", server);
		dic.Add("section", section);
		dic.Add("mapid", CSData.selectedCustomMapItem.MapID);
		dic.Add("userid", GetUserID());
		helper.post(701, loadPlayScoreUrl, dic);
        dic.Clear();
	}
    public void LoadBlockDataByRatingCount()
    {
        dic.Add("load", "1");
        dic.Add("sort", "ratingcount");
		dic.Add("server", server);
		dic.Add("section", section);
        helper.post(100, loadUrl, dic);
        dic.Clear();       
    }

	public void LoadBlockDataByCreator()
	{
		dic.Add("load", "1");
		dic.Add("sort", "creator");
		dic.Add("server", server);
		dic.Add("section", section);
		helper.post(100, loadUrl, dic);
		dic.Clear();
	}

	/// <summary>
	/// Keyword search. The value is sent as given, and an empty string is not filtered out here.
	/// </summary>
	public void LoadBlockDataBySearch(string value)
	{
		dic.Add("load", "1");
		dic.Add("sort", "keyword");
		dic.Add("server", server);
		dic.Add("section", section);
		dic.Add("keyword", value);
		helper.post(100, loadUrl, dic);
		dic.Clear();
	}

    /// <summary>
    /// Uploads a new map under id 200, which has no case of its own and is handled by the default
    /// branch of OnHttpRequest. On Android or iPhone, when the player is not signed in to the
    /// platform service, the creator argument is replaced by the stored customMapUserName. On other
    /// platforms it is sent as passed.
    /// </summary>
    public void SendBlockData(string mapName, string creator, string block)
    {		
        dic.Add("save", "1");
		dic.Add("server", server);
		dic.Add("section", section);
		dic.Add("userid", GetUserID());
		if (Application.platform == RuntimePlatform.Android) {
			if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
				creator = SecurityPlayerPrefs.GetString("customMapUserName", string.Empty);
			}
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (!Social.localUser.authenticated) {
				creator = SecurityPlayerPrefs.GetString("customMapUserName", string.Empty);	
			}
		}

        dic.Add("mapname", mapName);
        dic.Add("creator", creator);
        dic.Add("block", block);
        // A new map starts with zero plays.
        dic.Add("playcount", "0");
        helper.post(200, saveUrl, dic);
        dic.Clear();
    }

    /// <summary>
    /// Rating submission (id 300). The userid and username come from the signed-in Google Play or
    /// Game Center player when one is available, otherwise from the device identifier and the
    /// stored user name. This is the same choice GetUserID makes for userid. Each branch also
    /// appends the values it sent to CSData.errMessage[0].
    /// </summary>
    public void SendRatingData(int rating)
    {
        dic.Add("save", "1");
		dic.Add("server", server);
		dic.Add("section", section);
 		dic.Add("mapid", CSData.selectedCustomMapItem.MapID);
		if (Application.platform == RuntimePlatform.Android && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			dic.Add("userid", SA_Singleton<GooglePlayManager>.instance.player.playerId);
			dic.Add("username", SA_Singleton<GooglePlayManager>.instance.player.name);			
			CSData.errMessage[0] += "g_id:" + SA_Singleton<GooglePlayManager>.instance.player.playerId + "\n";
			CSData.errMessage[0] += "g_name:" + SA_Singleton<GooglePlayManager>.instance.player.name + "\n";
		} else if (Application.platform == RuntimePlatform.IPhonePlayer && Social.localUser.authenticated) {
			dic.Add("userid", Social.localUser.id);
			dic.Add("username", Social.localUser.userName);			
			CSData.errMessage[0] += "g_id:" + Social.localUser.id + "\n";
			CSData.errMessage[0] += "g_name:" + Social.localUser.userName + "\n";
		} else {
			dic.Add("userid", SystemInfo.deviceUniqueIdentifier);
			dic.Add("username", SecurityPlayerPrefs.GetString("customMapUserName", string.Empty));
			CSData.errMessage[0] += "g_id:" + SystemInfo.deviceUniqueIdentifier;
			CSData.errMessage[0] += "g_name:" + SecurityPlayerPrefs.GetString("customMapUserName", string.Empty);		
		}
        dic.Add("rating", rating.ToString());
        helper.post(300, ratingUrl, dic);
        dic.Clear();
    }

    /// <summary>
    /// Sends the incremented count rather than asking the server to add one: with PlayCount 7 it
    /// posts "8". The local PlayCount is not changed here, so two calls without a reload in between
    /// both post the same value.
    /// </summary>
    public void SendPlayCount()
    {
        dic.Add("save", "1");
		dic.Add("server", server);
		dic.Add("section", section);
		dic.Add("mapid", CSData.selectedCustomMapItem.MapID);
        dic.Add("playcount", (CSData.selectedCustomMapItem.PlayCount + 1).ToString());
        helper.post(400, playCountUrl, dic);
        dic.Clear();
    }

	/// <summary>
	/// Records a like from this user for the selected map (id 600); the reply shows a success or
	/// failure popup.
	/// </summary>
	public void SendLikeData()
	{
		dic.Add("save", "1");
		dic.Add("server", server);
		dic.Add("section", section);
 		dic.Add("mapid", CSData.selectedCustomMapItem.MapID);		
		dic.Add("userid", GetUserID());		
		helper.post(600, likeUrl, dic);
		dic.Clear();
	}

	/// <summary>
	/// Saves a score for the selected map (id 700); the reply is only logged.
	/// </summary>
	public void SendPlayScore(int score)
	{
		dic.Add("save", "1");
		dic.Add("server", server);
		dic.Add("section", section);
		dic.Add("mapid", CSData.selectedCustomMapItem.MapID);
		dic.Add("userid", GetUserID());		
		dic.Add("score", score.ToString());
		helper.post(700, savePlayScoreUrl, dic);
		dic.Clear();
	}

	/// <summary>
	/// Picks the identity sent as userid. On Android it is the Google Play player id when
	/// connected, and on iPhone the Game Center id when authenticated. In every other case,
	/// including a player not signed in on Android or iPhone, it is the device identifier. Rows for
	/// one person can therefore carry different ids depending on their sign-in state.
	/// </summary>
	private string GetUserID()
	{
		string returnID = string.Empty;
		if (Application.platform == RuntimePlatform.Android && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			returnID = SA_Singleton<GooglePlayManager>.instance.player.playerId;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer && Social.localUser.authenticated) {
			returnID = Social.localUser.id; 
		} else {
			returnID = SystemInfo.deviceUniqueIdentifier;
		}
		return returnID;
	}

    /// <summary>
    /// Asks whether this user may still rate the selected map (id 500). Reply 0 returns to the map
    /// store, and reply 1 opens the rating window.
    /// </summary>
    public void checkRatingData()
    {
		dic.Add("load", "1");
		dic.Add("server", server);
        dic.Add("section", section);
        dic.Add("mapid", CSData.selectedCustomMapItem.MapID);
        dic.Add("userid", GetUserID());
        helper.post(500, checkRatingUrl, dic);
        dic.Clear();
    }

	/// <summary>
	/// Asks whether this user already liked the selected map (id 601); the reply sets
	/// CSData.currentLikeState.
	/// </summary>
	public void checkLikeData()
	{
		dic.Add("load", "1");
		dic.Add("server", server);
		dic.Add("section", section);
		dic.Add("mapid", CSData.selectedCustomMapItem.MapID);
		dic.Add("userid", GetUserID());
		helper.post(601, checkLikeUrl, dic);
		dic.Clear();
	}

    public void showTime()
    {
        Debug.Log(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

	/// <summary>
	/// Handles every reply from the helper. A transport error is only logged. Otherwise the raw
	/// text and the id are appended to CSData.errMessage[0]; list replies (id 100) skip the raw
	/// text. The body is then parsed as JSON once, and the switch on id applies it. Only the switch
	/// is inside the try, so an exception there is appended to the error message instead of
	/// propagating.
	/// </summary>
	void OnHttpRequest(int id, WWW www)
	{
		if (www.error != null)
		{
			Debug.Log("[Error]" + www.error);			
		}
		else
		{
		    if (id != 100) {
		        CSData.errMessage[0] += www.text + "\n\r";
		    }
		    CSData.errMessage[0] += "id:" + id + "\n\r";

		    string responseText = System.Text.Encoding.Default.GetString(www.bytes);
            var json = SimpleJSON.JSONNode.Parse(responseText);
		    try {	
			    switch (id)
			    {
				    case 400:	
						Log.Write("Saved Play Count");
						switch (www.text.Trim()) {										
							case "0":
							break;
						}
		        	
					break;
				case 401:	
					//just load						
					if (json["mapdata"].Count > 0) {
						CSData.selectedCustomMapItem.MapID = json["mapdata"][0]["mapid"];
						CSData.selectedCustomMapItem.MapName = json["mapdata"][0]["mapname"];
						CSData.selectedCustomMapItem.Creator = json["mapdata"][0]["creator"];		
						CSData.selectedCustomMapItem.LikeCount = json["mapdata"][0]["likecount"].AsInt;
						CSData.selectedCustomMapItem.PlayCount = json["mapdata"][0]["playcount"].AsInt;
						CSData.selectedCustomMapItem.PlayerPos = new Vector3(json["mapdata"][0]["player"]["x"].AsFloat, json["mapdata"][0]["player"]["y"].AsFloat, json["mapdata"][0]["player"]["z"].AsFloat);
						CSData.selectedCustomMapItem.GoalPos = new Vector3(json["mapdata"][0]["goal"]["x"].AsFloat, json["mapdata"][0]["goal"]["y"].AsFloat, json["mapdata"][0]["goal"]["z"].AsFloat);
						for (int x = 0; x < CSData.MAX_WIDTH; x++) {
							for (int y = 0; y < CSData.MAX_HEIGHT; y++) {							
								CSData.selectedCustomMapItem.Block[x,y] = json["mapdata"][0]["block"][(x * CSData.MAX_HEIGHT + y)]["type"];
							}
						}
						// The labels show the raw JSON strings, not the parsed integers.
						GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/LikeCount/Count").GetComponent<UILabel>().text = json["mapdata"][0]["likecount"];
						GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/PlayCount/Count").GetComponent<UILabel>().text = json["mapdata"][0]["playcount"];

					}
		        
					break;
				case 600:	
						Log.Write("Saved Like State");
						switch (www.text.Trim()) {
							case "0":
								GameObject.Find("UI Root/Popup").transform.FindChild("Error").gameObject.SetActive(true);
								GameObject.Find("UI Root/Popup").transform.FindChild("Error/Text").GetComponent<UILabel>().text = "Uploading is Failed.(5)";
							break;
							case "1":
								GameObject.Find("UI Root/Popup").transform.FindChild("Info").gameObject.SetActive(true);
								GameObject.Find("UI Root/Popup").transform.FindChild("Info/Text").GetComponent<UILabel>().text = "Uploading is completed.";
							break;
						}
		        	
					break;		


				// Reply 0 means not yet liked, so the state becomes Like; reply 1 sets it to
				// empty. Any other reply keeps the previous state.
				case 601:	
						Log.Write("Checked Like");
						switch (www.text.Trim()) {
							case "0":
								CSData.currentLikeState = "Like";
							break;
							case "1":
								CSData.currentLikeState = string.Empty;
							break;
						}
		        	
					break;		

				case 700:	
						Log.Write("Save Player Score");
						switch (www.text.Trim()) {
							case "0":
							break;
							case "1":
							break;
						}
		        	
				break;
				case 701:		
					// Applied only when the reply's mapid matches the current selection. A late
					// reply for a map the user has since left therefore does not overwrite the
					// stars.
					if (json["mapdata"].Count > 0 && string.Equals(CSData.selectedCustomMapItem.MapID, (string)json["mapdata"][0]["mapid"])) {
						CSData.selectedCustomMapItem.Score = json["mapdata"][0]["score"].AsInt;
						// Shows as many stars as the score: 3, 2 or 1. Any other score, including
						// 0, hides all three.
						if (CSData.selectedCustomMapItem.Score == 3) {
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star01").gameObject.SetActive(true);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star02").gameObject.SetActive(true);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star03").gameObject.SetActive(true);			        			
						} else if (CSData.selectedCustomMapItem.Score == 2) {
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star01").gameObject.SetActive(true);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star02").gameObject.SetActive(true);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star03").gameObject.SetActive(false);			        			
						} else if (CSData.selectedCustomMapItem.Score == 1) {
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star01").gameObject.SetActive(true);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star02").gameObject.SetActive(false);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star03").gameObject.SetActive(false);			        			
						} else {
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star01").gameObject.SetActive(false);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star02").gameObject.SetActive(false);
							GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Preview/Star/Star03").gameObject.SetActive(false);
						}
					}
					break;
				case 100:

					// The store list is emptied before rows are added, so each list reply replaces
					// it and an empty reply leaves it empty.
					GameObject.Find("UI Root/MapStorePanel").GetComponent<csCustomMap>().customMapItemList.Clear();
					if (json["mapdata"].Count > 0) {
						for (int i = 0; i < json["mapdata"].Count; i++) {
							// Fields are joined as mapid&mapname&creator&likecount&playcount&date
							// for the CustomMapItem constructor.
							string tempData = string.Empty;
							tempData += json["mapdata"][i]["mapid"] + "&";
							tempData += json["mapdata"][i]["mapname"] + "&";
							tempData += json["mapdata"][i]["creator"] + "&";
							tempData += json["mapdata"][i]["likecount"] + "&";  
							tempData += json["mapdata"][i]["playcount"] + "&";    
							tempData += json["mapdata"][i]["date"];
							customMapItem = new CustomMapItem(tempData);						
							customMapItem.PlayerPos = new Vector3(json["mapdata"][i]["player"]["x"].AsFloat, json["mapdata"][i]["player"]["y"].AsFloat, json["mapdata"][i]["player"]["z"].AsFloat);
							customMapItem.GoalPos = new Vector3(json["mapdata"][i]["goal"]["x"].AsFloat, json["mapdata"][i]["goal"]["y"].AsFloat, json["mapdata"][i]["goal"]["z"].AsFloat);
							for (int x = 0; x < CSData.MAX_WIDTH; x++) {
								for (int y = 0; y < CSData.MAX_HEIGHT; y++) {							
									customMapItem.Block[x,y] = json["mapdata"][i]["block"][(x * CSData.MAX_HEIGHT + y)]["type"];
								}
							}	
							
							// Favorites filter. The stored list is comma separated, and adding a
							// trailing comma makes only whole ids match. With a stored ",12,34"
							// the search text becomes ",12,34,", so id 34 matches ",34," but id 3
							// does not. The default " " matches nothing.
							if (CSData.isFavorateSearch) {							
								if ((SecurityPlayerPrefs.GetString("Favorate", " ") + ",").Contains("," + customMapItem.MapID + ",")) {
									GameObject.Find("UI Root/MapStorePanel").GetComponent<csCustomMap>().customMapItemList.Add(customMapItem);
								}
							} else {
								GameObject.Find("UI Root/MapStorePanel").GetComponent<csCustomMap>().customMapItemList.Add(customMapItem);
							}

						}
						// After the list is rebuilt, the wrap content is reinitialized and the
						// scroll view reset. The clip offset is folded into the view's position
						// and then zeroed: with clipOffset.y at -150, the view moves to y 170.
						GameObject.Find("UIWrap Content").GetComponent<MapStoreController>().Init();
						GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Scroll View").GetComponent<UIScrollView>().ResetPosition();
						GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Scroll View").localPosition = new Vector3(-274f, 20f - GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Scroll View").GetComponent<UIPanel>().clipOffset.y, 0f);
						GameObject.Find("UI Root").transform.FindChild("MapStorePanel/Vertical/Scroll View").GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);
					} else {
						GameObject.Find("UIWrap Content").GetComponent<MapStoreController>().Init();
					}
					// The favorites filter applies to one list reply only. It is cleared after
					// every list reply, whether or not any rows came back.
					CSData.isFavorateSearch = false;
					break;
					
					//save rating
				case 300:	
						Log.Write("Saved Rating");
						switch (www.text.Trim()) {
							case "0": //success
								CSData.isTestDone = false;									
								GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore (GameMode.SHARE_PLAY);
							break;
						}
		        	
					break;

					//check rating
				case 500:	
						Log.Write("Checked Rating");
						switch (www.text.Trim()) {
							case "0": //success
								GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore (GameMode.SHARE_PLAY);
							break;
						case "1":
							GameObject.Find("Popup").transform.FindChild("RatingWindow").gameObject.SetActive(true);
							GameObject.Find("Popup").SendMessage("InitRatingStarWindow");
							break;
						}
		        	
					break;
					
					
				// Reached by the map upload (id 200) and by any id without its own case. Replies
				// 3, 4 and 5 hide the uploading popup and set Time.timeScale back to 1. Only reply
				// 3 counts as success and increments MapCreatorCount. Replies 1 and 2 change
				// nothing.
				default:
						Log.Write("Saved Block Data");
						switch (www.text.Trim()) {
                            case "1":	//already save
		                    break;
                            case "2":							
		                    break;
							case "3":
								GameObject.Find("UI Root/Popup").transform.FindChild("Uploading").gameObject.SetActive(false);
								SecurityPlayerPrefs.SetInt("MapCreatorCount", SecurityPlayerPrefs.GetInt("MapCreatorCount", 0) + 1);
								Time.timeScale = 1.0f;
								GameObject.Find("UI Root/Popup").transform.FindChild("Info").gameObject.SetActive(true);
								GameObject.Find("UI Root/Popup").transform.FindChild("Info/Text").GetComponent<UILabel>().text = "Uploading is completed.";
								break;
							case "4": // error
								GameObject.Find("UI Root/Popup").transform.FindChild("Uploading").gameObject.SetActive(false);
								Time.timeScale = 1.0f;
								GameObject.Find("UI Root/Popup").transform.FindChild("Error").gameObject.SetActive(true);
								GameObject.Find("UI Root/Popup").transform.FindChild("Error/Text").GetComponent<UILabel>().text = "Uploading is Failed.(5)";
								break;
							case "5": // overlap
								GameObject.Find("UI Root/Popup").transform.FindChild("Uploading").gameObject.SetActive(false);
								Time.timeScale = 1.0f;
								GameObject.Find("UI Root/Popup").transform.FindChild("Error").gameObject.SetActive(true);
								GameObject.Find("UI Root/Popup").transform.FindChild("Error/Text").GetComponent<UILabel>().text = "Uploading is Failed.(5)";
								break;

						}
				break;
			    }
		    } catch (Exception e) {                
                CSData.errMessage[0] += "err:" + e.ToString() + "\n\r";
            }                
      	}
	}	

	void OnDestroy()
    {
        helper.OnHttpRequest -= OnHttpRequest;
    }        
}
