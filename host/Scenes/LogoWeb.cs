// 01_logo: the kept managers of the web services (server time, cross-promotion).
using UnityEngine;

static partial class Scenes
{
	static void WebManagers()
	{
		// The server time is checked every 10 s beside the ad scripts, which are told checkDate.
		B.Add<TimeServerController>(B.Path("ADManager"));
		// csCrossShock keeps itself and loads the cross-promotion list.
		B.Add<csCrossShock>(B.Path("CrossShockManager"));
	}
}
