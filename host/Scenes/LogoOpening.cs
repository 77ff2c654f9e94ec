// 01_logo: the kept managers the opening's scripts reach (HotweenManager, ADManager).
using UnityEngine;

static partial class Scenes
{
	static void OpeningManagers()
	{
	}
}
