// 03_opening: the cross-promotion window.
using UnityEngine;

static partial class Scenes
{
	static void OpeningCross(GameObject uiRoot)
	{
	}
}
