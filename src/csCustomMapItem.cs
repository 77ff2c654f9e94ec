/*
 * Drives one entry in the map store list. `showCustomMap` picks a map by an index taken from the
 * object's name. It clears and redraws the Stage grid from the map's block codes and places the
 * player and goal. It then makes the map the selected one and fills the preview labels. The star
 * methods turn on the first N star objects, and `setFavorateItem` adds or removes this map's ID in
 * the "Favorate" preference.
 */
using UnityEngine;

public class csCustomMapItem : MonoBehaviour 
{
	public GameObject[] star = new GameObject[5];
	/// <summary>
	/// Filled only by `showCustomMap`, so `showPreviewStarRating` needs that call first, and its
	/// value must not exceed 3.
	/// </summary>
	GameObject[] previewStar = new GameObject[3];

	void OnEnabled()
	{
		for(int iCount = 0; iCount < star.Length; iCount++)
		{
			star[iCount].SetActive(false);
			previewStar[iCount].SetActive(false);
		}
	}

	public void showCustomMap()
	{
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(true);

		int dataCount = GameObject.Find ("UI Root/MapStorePanel").GetComponent<csCustomMap>().customMapItemList.Count;
		// The name counts from the end of the list. For example, with 10 maps an object named "3"
		// picks index 7. The name must parse as an integer from 1 to the count.
		CustomMapItem map = GameObject.Find ("UI Root/MapStorePanel").GetComponent<csCustomMap>().customMapItemList[dataCount - int.Parse(gameObject.name)];
		Transform block;
		for(int i = 0; i < CSData.MAX_WIDTH; i++)
		{
			for(int j = 0; j < CSData.MAX_HEIGHT; j++)
			{
				/***erase stage item***/
				block = GameObject.Find (string.Format ("Stage/Block{0:d2}{1:d2}", i, j)).transform;
				// Every child of every cell is hidden first, so blocks from a previously previewed
				// map do not remain.
				for(int iCount = 0; iCount < block.childCount; iCount++)
				{
					block.GetChild(iCount).gameObject.SetActive(false);
				}
			}
		}
		/***add stage item***/
		for(int i = 0; i < CSData.MAX_WIDTH; i++)
		{
			for(int j = 0; j < CSData.MAX_HEIGHT; j++)
			{
				// "-" marks an empty cell. Any other code must be the name of a child of that
				// cell.
				if(!(string.Equals (map.Block[i,j],"-")))
				{
					// Cell names use two-digit indices, so i=3 and j=12 give "Stage/Block0312".
					GameObject.Find (string.Format ("Stage/Block{0:d2}{1:d2}", i, j)).transform.FindChild (map.Block[i,j]).gameObject.SetActive (true);
				}
			}
		}
		/****** add start, goal ******/
		GameObject.Find ("PlayerSprite").transform.localPosition = map.PlayerPos;
		// The goal is found by its "nextlevel" tag, and both positions are set as local positions.
		GameObject.FindWithTag ("nextlevel").transform.localPosition = map.GoalPos;

        CSData.selectedCustomMapItem = map;
		// The map is stored as selected before score data is loaded and before the labels below
		// read from it.
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadPlayScoreData();

		for(int i = 0; i < previewStar.Length; i++)
		{
			previewStar[i] = GameObject.Find ("UI Root/MapStorePanel/Vertical").transform.FindChild (string.Format ("Preview/Star/Star{0:d2}", i + 1)).gameObject;
			previewStar[i].SetActive(false);
		}

		GameObject.Find ("UI Root/MapStorePanel/Vertical").transform.FindChild ("Preview/MapName").GetComponent<UILabel> ().text = CSData.selectedCustomMapItem.MapName;
		GameObject.Find ("UI Root/MapStorePanel/Vertical").transform.FindChild ("Preview/Creator").GetComponent<UILabel> ().text = "by " + CSData.selectedCustomMapItem.Creator;
		// "#,###" formats 0 as an empty string, hence the `> 0` check. For example, 12345 shows as
		// "12,345" with a culture-dependent separator.
		GameObject.Find ("UI Root/MapStorePanel/Vertical").transform.FindChild ("Preview/PlayCount/Count").GetComponent<UILabel> ().text = (CSData.selectedCustomMapItem.PlayCount > 0 ? (CSData.selectedCustomMapItem.PlayCount).ToString ("#,###") : "0");
		GameObject.Find ("UI Root/MapStorePanel/Vertical").transform.FindChild ("Preview/LikeCount/Count").GetComponent<UILabel> ().text = (CSData.selectedCustomMapItem.LikeCount > 0 ? CSData.selectedCustomMapItem.LikeCount.ToString ("#,###") : "0");
	}
	
	public void showStarRating(int value)
	{
		for(int iCount = 0; iCount < value; iCount++)
		{
			star[iCount].SetActive(true);
		}
	}

	public void showPreviewStarRating(int value)
	{
		for(int iCount = 0; iCount < value; iCount++)
		{
			previewStar[iCount].SetActive(true);
		}
	}

	public void setFavorateItem()
	{
		// The star's alpha holds the favourite state: 1 means the map is a favourite, 0.1 means it
		// is not.
		if(gameObject.transform.FindChild ("FavorateStar").FindChild ("Star").GetComponent<UISprite> ().alpha == 1)
		{
			string list = SecurityPlayerPrefs.GetString ("Favorate", " ");
			// A trailing comma lets the last ID match ",ID,". For example, " ,a,b" with ID a
			// becomes " ,a,b,", then " ,b,", then " ,b". A missing key starts the list as " ".
			list = (list + ",").Replace ( ("," + gameObject.transform.FindChild ("MapID").GetComponent<UILabel> ().text + ","), ",").TrimEnd (',');
			SecurityPlayerPrefs.SetString ("Favorate", list);
			gameObject.transform.FindChild ("FavorateStar").FindChild ("Star").GetComponent<UISprite> ().alpha = 0.1f;
		}
		else
		{
			// Adding appends ",ID" without checking whether the ID is already in the list.
			SecurityPlayerPrefs.SetString ("Favorate", SecurityPlayerPrefs.GetString ("Favorate", " ") + "," + gameObject.transform.FindChild ("MapID").GetComponent<UILabel> ().text);
			gameObject.transform.FindChild ("FavorateStar").FindChild ("Star").GetComponent<UISprite> ().alpha = 1;
		}
	}
}
