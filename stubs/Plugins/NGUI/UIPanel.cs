// Stand-in for NGUI's UIPanel: the clipping panel under a scroll view, with its clip offset.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset = new Vector2(0f, 0f);
}
