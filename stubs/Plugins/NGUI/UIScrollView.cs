// Stand-in for NGUI's UIScrollView: the draggable list; ResetPosition brings it back to its first row.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// Going back to the top makes the wrap content below fill its rows again.
	public void ResetPosition()
	{
		UIWrapContent wrap = FindWrap(transform);
		if (wrap != null)
		{
			wrap.Refill();
		}
	}

	static UIWrapContent FindWrap(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			UIWrapContent wrap = child.GetComponent<UIWrapContent>();
			if (wrap != null)
			{
				return wrap;
			}
			wrap = FindWrap(child);
			if (wrap != null)
			{
				return wrap;
			}
		}
		return null;
	}
}
