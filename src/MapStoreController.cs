/*
 * Builds the scrolling list of shared custom maps. Each time the object is enabled, it replaces
 * its child rows with one prefab instance per entry in the csCustomMap list on MapStorePanel, sets
 * the UIWrapContent index range and scroll state, and registers SetItemData to fill rows.
 * SetItemData maps the wrap content's real index to a list position and writes that map's ID,
 * name, like count, creator, date and favourite star. On Awake it waits for Stage, then asks
 * CustomMapDataController to load maps ordered by newest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapStoreController : MonoBehaviour {
	public GameObject itemPrefab;
	
	/// <summary>
	/// Row count from the last Init; SetItemData uses it to wrap real indices back into
	/// customMapList.
	/// </summary>
	private int count = 0;
	private List<CustomMapItem> customMapList = new List<CustomMapItem>();
	
	void OnEnable () {
		Init();	
	}
	
	void Awake () {
		StartCoroutine(DelayLoadingData());
	}
	
	IEnumerator DelayLoadingData() {
		// Waits one frame, then a frame at a time until Stage is active, before loading the list.
		yield return null;
		while (true) {
			if (GameObject.Find("Stage") != null) {
				break;
			}
			yield return null;
		}
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByNew();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Init() {
		if (transform.childCount > 0) {
			// Destroy takes effect at the end of the frame, so childCount stays fixed while this
			// loop removes every old row.
			for (int i = 0; i < transform.childCount; i++) {
				Destroy(transform.GetChild(i).gameObject);
			}
		}
		
		customMapList = GameObject.Find("MapStorePanel").GetComponent<csCustomMap>().customMapItemList;
		
		count = customMapList.Count;
		GameObject go = null;
		for (int i = 0; i < count; i++) {
			go = Instantiate(itemPrefab);
			go.transform.parent = transform;
			go.name = (i+1).ToString("00");
			// Rows are stacked 124 units apart going up, the first at y=124.
			go.transform.localPosition = new Vector3(0, (i+1) * 124 , 0);
			go.transform.localScale = new Vector3(1,1,1);
		}
		
		// With more than one map the range passed to init is -count..-1; with one or none it is
		// -1..0.
		if (count > 1) {
			GetComponent<UIWrapContent>().minIndex = -1 * count;
			GetComponent<UIWrapContent>().maxIndex = -1; 
		} else {
			GetComponent<UIWrapContent>().minIndex = -1;
			GetComponent<UIWrapContent>().maxIndex = 0; 
		}
		
		GetComponent<UIWrapContent>().init();
		if (count < 5) {
			transform.parent.GetComponent<UIScrollView>().enabled = false;
		} else {
			transform.parent.GetComponent<UIScrollView>().enabled = true;
		}
		
		// After init the minimum is narrowed by one, e.g. from -5 to -4 with 5 maps.
		GetComponent<UIWrapContent>().minIndex = -1 * (count - 1);
		GetComponent<UIWrapContent>().onInitializeItem = SetItemData;
		
		GameObject.Find("Stage").transform.FindChild("Grid_50").gameObject.SetActive(false);
	}
	
	private void SetItemData(GameObject go, int wrapIndex, int realIndex) {
		if (CSData.currScene == SceneName.MAP_STORE) {
			int tempRealIndex = 0;
			// Positive indices count back from the end: with count 5, realIndex 3 gives 5-3=2, and
			// realIndex 5 gives 10-5=5, which wraps to 0. Non-positive indices use their magnitude
			// modulo count, so -7 gives 2.
			if (realIndex > 0) {
				int divideValue = 1 + realIndex/count;
				tempRealIndex = divideValue*count - realIndex;
				tempRealIndex = (tempRealIndex == count)? 0 : tempRealIndex;
			} else if (count == 0) {
				tempRealIndex = 0;
			} else {
				tempRealIndex = -realIndex % count;
			}
			
			CustomMapItem customMapItem = customMapList[tempRealIndex];
			go.transform.FindChild("MapID").GetComponent<UILabel>().text = customMapItem.MapID;
			go.transform.FindChild("MapName").GetComponent<UILabel>().text = customMapItem.MapName;
			// Favourites are one comma-separated ID string; the star is full on a match and faint
			// (0.1) otherwise.
			string[] favorateIds = SecurityPlayerPrefs.GetString("Favorate",  " ").Split(',');
			for (int i=0; i<favorateIds.Length; i++) {
				if (customMapItem.MapID.Equals(favorateIds[i])) {
					go.transform.FindChild("FavorateStar").FindChild("Star").GetComponent<UISprite>().alpha = 1f;
					break;
				}else {
					go.transform.FindChild("FavorateStar").FindChild("Star").GetComponent<UISprite>().alpha = 0.1f;
				}
			}
			go.transform.FindChild("LikeCount/Count").GetComponent<UILabel>().text = string.Format("{0}", customMapItem.LikeCount);
			go.transform.FindChild("Creator").GetComponent<UILabel>().text = string.Format("by {0}", customMapItem.Creator);
			go.transform.FindChild("MakeDate").GetComponent<UILabel>().text = customMapItem.MakeDate;
			// During a favourites search every row shows a full star.
			if(CSData.isFavorateSearch){
				go.transform.FindChild("FavorateStar").FindChild("Star").GetComponent<UISprite>().alpha = 1f;
			}
			// Once the last list position is reached, the view is reset and repositioned and the
			// favourite-search flag is cleared, so later fills show stored favourites again.
			if (Mathf.Abs(realIndex) + 1 >= count) {
				transform.parent.GetComponent<UIScrollView>().ResetPosition();
				transform.parent.transform.localPosition = new Vector3(-274f, 20f - transform.parent.GetComponent<UIPanel>().clipOffset.y, 0f);
				transform.parent.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);
				CSData.isFavorateSearch = false;
			}
		}
	}
}
