// 03_opening: the opening screen.
using UnityEngine;

static partial class Scenes
{
	static void Opening()
	{
		GameObject uiRoot = B.Path("UI Root");
		OpeningMap(uiRoot);
		OpeningCross(uiRoot);
	}
}
