// 03_opening: the stage map view.
using UnityEngine;

static partial class Scenes
{
	static void OpeningMap(GameObject uiRoot)
	{
	}
}
