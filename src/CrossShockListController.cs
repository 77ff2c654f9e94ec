/*
 * Builds a scrolling list of cross-promotion rows each time the object is enabled. It removes the
 * previous rows, takes the ad list held by the csCrossShock component on the object named
 * CrossShockManager, creates one row per ad, and hands the rows to the sibling UIWrapContent. The
 * onInitializeItem callback then fills each row from the list by its wrapped index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossShockListController : MonoBehaviour
{
	
	public GameObject itemPrefab;
	
	private int count = 0; 
	
	private List<adItem> CrossShockList = new List<adItem>();
	
	private void OnEnable()
	{
		Init();
	}
	
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
	
	void Init()
	{
		// 자식 오브젝트 삭제
		if(transform.childCount > 0)
		{
			for(int i = 0; i < transform.childCount; i++)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
			// Destroy waits for the frame's end: detached now, so the wrap init sees only the new items.
			transform.DetachChildren();
		}
		
		// 이미지 리스트 할당
		CrossShockList = GameObject.Find("CrossShockManager").GetComponent<csCrossShock>().AdList;
        
		count = CrossShockList.Count;
		GameObject go = null;
		
		for(int i = 0; i < count; i++)
		{
			go = Instantiate(itemPrefab);
			go.transform.SetParent(transform);
			go.name = (i + 1).ToString("00");
			// Rows stack upward 124 units apart: i = 0 sits at y 124 and i = 2 at y 372.
			go.transform.localPosition = new Vector3(0, (i + 1) * 124, 0);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		
		GetComponent<UIWrapContent>().init();
		
		// 개수가 6개 미만인 경우는 scrollview 사용안하게 변경
		if(count < 6)
		{
			transform.parent.GetComponent<UIScrollView>().enabled = false;
		}
		else
		{
			transform.parent.GetComponent<UIScrollView>().enabled = true;
		}
		
		// With 8 ads minIndex becomes -7, which bounds the real indices the wrap hands to
		// SetItemData.
		GetComponent<UIWrapContent>().minIndex = -1 * (count - 1);
		GetComponent<UIWrapContent>().onInitializeItem = SetItemData;
	}
	
	private void SetItemData(GameObject go, int wrapIndex, int realIndex)
	{
		int index = 0;
		// Positive indices count back from the end. With count 8, realIndex 3 gives mod 1 and
		// index 5, realIndex 10 gives mod 2 and index 6, and realIndex 8 gives 8, which folds to
		// 0.
		if (realIndex > 0)
		{
			int mod = 1 + realIndex / count;
			index = mod * count - realIndex;
			index = (index == count) ? 0 : index;
		}
		else
		{
			// Zero and negative indices map to their magnitude modulo count, so realIndex -3 reads
			// entry 3, and -9 with count 8 reads entry 1.
			index = -realIndex % count;
		}
		
		adItem item = CrossShockList[index];
    	
		go.transform.FindChild("TitleText").GetComponent<UILabel>().text = item.Name;
		go.transform.FindChild("Item").GetComponent<UITexture>().mainTexture = item.Texture;
		go.transform.FindChild("DetailText").GetComponent<UILabel>().text = item.Introduce;
		go.transform.FindChild("AppKey").GetComponent<UILabel>().text = item.AppKey;
	}
}
