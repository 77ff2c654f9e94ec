// Stand-in for NGUI's UIWrapContent (with this project's init/ClearScrollView): fills the rows of a vertical list through onInitializeItem.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	// The range of realIndex a row may wrap to while scrolling. Rows are filled once where they
	// stand, and this list does not scroll, so no row is ever wrapped and the range is kept only.
	public int minIndex = 0;
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;

	bool fillPending = false;
	int askedInFrame = 0;
	bool filling = false;

	// Rows are filled once the rows that the caller has just destroyed are gone (at the end of
	// this frame, or of the next one when called between frames) and the caller has set
	// onInitializeItem.
	public void init()
	{
		Refill();
	}

	// Removes every row; the list stays empty until rows are added and init is called again.
	public void ClearScrollView()
	{
		fillPending = false;
		for (int i = 0; i < transform.childCount; i++)
		{
			Destroy(transform.GetChild(i).gameObject);
		}
	}

	internal void Refill()
	{
		// A fill asked for by the fill itself (the item callback resets the scroll view) is dropped.
		if (filling)
		{
			return;
		}
		fillPending = true;
		askedInFrame = Time.frameCount;
	}

	void Update()
	{
		if (fillPending && Time.frameCount > askedInFrame + 1)
		{
			fillPending = false;
			Fill();
		}
	}

	// Rows are ordered from the top (highest y) down. The top row has realIndex 0 and the ones
	// below -1, -2, ... as in a vertical NGUI list; wrapIndex is the row's child index.
	void Fill()
	{
		List<Transform> rows = new List<Transform>();
		List<int> childIndex = new List<int>();
		for (int i = 0; i < transform.childCount; i++)
		{
			// Insertion keeps rows of equal height in child order.
			Transform row = transform.GetChild(i);
			int at = rows.Count;
			while (at > 0 && rows[at - 1].localPosition.y < row.localPosition.y)
			{
				at--;
			}
			rows.Insert(at, row);
			childIndex.Insert(at, i);
		}
		if (onInitializeItem == null)
		{
			return;
		}
		filling = true;
		try
		{
			for (int i = 0; i < rows.Count; i++)
			{
				if (rows[i] != null)
				{
					onInitializeItem(rows[i].gameObject, childIndex[i], -i);
				}
			}
		}
		finally
		{
			filling = false;
		}
	}
}
