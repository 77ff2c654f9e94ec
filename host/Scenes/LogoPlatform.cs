// 01_logo: the kept managers of the platforms and background jobs: the heart reminder, the network
// watch with its error window, the scene reload key, the last log message and the screen size; the
// logo's recorder button, and the other logo fader switched off.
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
		// The recorder button SceneManager shows on entering the logo in record mode (a developer switch).
		B.Sprite(B.Path("UI Root"), "Recorder/Background", "button_rec").alpha = 0f;
		GameObject log = B.Path("LogRegisterLogCallBack");
		B.Add<DontDestroyOnLoad>(log);
		B.Add<LogRegisterLogCallBack>(log);
		B.Add<Resolution>(B.Path("Resolution"));

		// The other logo fader (INTRO, a 4 s fade, then nextSceneName): it would fade the same
		// logo sprites and load the title before Panel_Logo_DravaLix does at about 6 s, so it
		// stays switched off beside it, as a component unchecked in the scene.
		GameObject panel = B.Path("UI Root/Panel_Logo_DravaLix");
		LogoController fader = B.Add<LogoController>(panel);
		fader.logo = new UISprite[10];
		for (int i = 0; i < 10; i++) fader.logo[i] = B.Child(panel, "logo_" + (i + 1)).GetComponent<UISprite>();
		fader.nextSceneName = "02_title";
		fader.enabled = false;
	}
}
