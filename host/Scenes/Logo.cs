// 01_logo: the logo sequence, and the managers that live across scenes (each keeps itself with
// DontDestroyOnLoad, or with the project's DontDestroyOnLoad component).
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// Builds the logo panel with ten sprites, of which the fifth to tenth are animated. It then
	/// adds the sound source and the managers meant to outlive the scene, and last the network
	/// error panel.
	/// </summary>
	static void Logo()
	{
		GameObject panel = B.Path("UI Root/Panel_Logo_DravaLix");
		Panel_Logo_DravaLix logo = B.Add<Panel_Logo_DravaLix>(panel);
		logo._loading = B.Off(B.Child(panel, "Loading"));
		UISprite[] sprites = new UISprite[10];
		for (int i = 0; i < 10; i++) sprites[i] = B.Sprite(panel, "logo_" + (i + 1), "logo_" + (i + 1));
		// Sprites 5 to 10 get logoAni_1 to logoAni_6 at 0.5 s each; i = 4 gives sprite 5 the clip
		// logoAni_1.
		for (int i = 4; i < 10; i++) B.Animate(sprites[i].gameObject, B.Anim("logoAni_" + (i - 3), 0.5f));
		// This line must follow the loop, because logo_eye is added by name to the Animation that
		// B.Animate put on sprite 5.
		sprites[4].GetComponent<Animation>().AddClip(B.Anim("logo_eye", 0.3f), "logo_eye");
		logo.sprite_1 = sprites[0];
		logo.sprite_2 = sprites[1];
		logo.sprite_3 = sprites[2];
		logo.sprite_4 = sprites[3];
		logo.sprite_5 = sprites[4];
		logo.sprite_6 = sprites[5];
		logo.sprite_7 = sprites[6];
		logo.sprite_8 = sprites[7];
		logo.sprite_9 = sprites[8];
		logo.sprite_10 = sprites[9];

		// SceneManager, soundSource and the controllers below each sit on their own root object.
		B.Add<SceneManager>(B.Path("SceneManager"));
		soundSource sound = B.Add<soundSource>(B.Path("soundSource"));
		sound.bgm_title = B.Clip("bgm_title", 60f);
		sound.bgm_game = B.Clip("bgm_game", 60f);
		sound.snd_getCoin = B.Clip("snd_getCoin", 0.3f);
		sound.snd_jump = B.Clip("snd_jump", 0.3f);
		sound.snd_jump2 = B.Clip("snd_jump2", 0.3f);
		sound.snd_jumpPlatform = B.Clip("snd_jumpPlatform", 0.3f);
		sound.snd_laugh = B.Clip("snd_laugh", 1f);
		sound.snd_firework = B.Clip("snd_firework", 2f);
		sound.snd_goal = B.Clip("snd_goal", 1f);
		sound.snd_click = B.Clip("snd_click", 0.2f);
		sound.snd_die = B.Clip("snd_die", 0.5f);
		sound.snd_die2 = B.Clip("snd_die2", 0.5f);
		sound.snd_cannon = B.Clip("snd_cannon", 0.5f);
		sound.snd_crack = B.Clip("snd_crack", 0.5f);
		B.Add<AudioManager>(B.Path("AudioManager"));
		B.Add<HeartController>(B.Path("HeartController"));
		B.Add<GooglePlayController>(B.Path("GooglePlayGameManager"));
		B.Add<GameCenterController>(B.Path("GameCenterManager"));

		OpeningManagers();
		WebManagers();
		PlatformManagers();

		GameObject network = B.Path("UI Root_Network");
		// The network UI root is kept across loads by the DontDestroyOnLoad component, and its
		// error panel starts hidden.
		B.Add<DontDestroyOnLoad>(network);
		B.Off(B.Child(network, "Panel_Network/Error_Network"));
	}
}
