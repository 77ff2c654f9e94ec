// 01_logo: the kept managers of the platforms and background jobs: the heart reminder, the network
// watch with its error window, the scene reload key, the last log message, and the screen size.
using UnityEngine;

static partial class Scenes
{
	static void PlatformManagers()
	{
		// After SceneManager, so on pause its day-of-year LastPlayTime is overwritten by the seconds
		// that PushAlarmController counts the recharge from.
		B.Add<PushAlarmController>(B.Path("PushAlarmController"));

		GameObject network = B.Path("UI Root_Network");
		NetworkStateController watch = B.Add<NetworkStateController>(network);
		watch.networkErrorWindow = B.Child(network, "Panel_Network/Error_Network");
		B.Label(watch.networkErrorWindow, "Text", "Network Error");
		B.Button(watch.networkErrorWindow, "Retry", network, "CloseWindow");

		B.Add<StateRecorder>(B.Path("StateRecorder"));
		GameObject log = B.Path("LogRegisterLogCallBack");
		B.Add<DontDestroyOnLoad>(log);
		B.Add<LogRegisterLogCallBack>(log);
		B.Add<Resolution>(B.Path("Resolution"));
	}
}
