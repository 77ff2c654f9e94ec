// 01_logo: the kept managers the opening's scripts reach (HotweenManager, ADManager).
using UnityEngine;

static partial class Scenes
{
	static void OpeningManagers()
	{
		B.Add<HotweenController>(B.Path("HotweenManager"));
		GameObject ads = B.Path("ADManager");
		B.Add<UnityAdsController>(ads);
		B.Add<AdmobController>(ads);
		B.Add<LoadAds>(ads);
	}
}
