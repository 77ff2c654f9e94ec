// 04_game: one stage. LevelManager builds the placeholder stage and spawns the hero; the UI holds the
// Exit button, the tutorials and the popup windows; SuccessCamera shows the clear sequence.
using System.Collections.Generic;
using NguiExtend;
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// Builds the stage scene in order: the UI, whose buttons each register under a number in one
	/// NguiExButtonList; the hidden popup windows; the counters given to DataManager; the cameras;
	/// LevelController with its prefabs; the clear sequence; and last the backdrop.
	/// </summary>
	static void Game()
	{
		DefineLayers();
		GameObject stagePrefab = StagePrefab();

		GameObject uiRoot = B.Path("UI Root");
		// At this scale 360 local units make one world unit.
		uiRoot.transform.localScale = new Vector3(1f / 360f, 1f / 360f, 1f / 360f);
		B.Child(uiRoot, "Camera").AddComponent<Camera>();
		GameObject panel = B.Child(uiRoot, "Panel");
		GameObject buttons = B.Child(panel, "Buttons");
		buttons.AddComponent<ButtonController>();
		NguiExButtonList list = buttons.AddComponent<NguiExButtonList>();
		// The list's _target is set to null explicitly.
		list._target = null;
		// Shown at (1.405, 0.83) in world units; HotweenController hides it 0.5 higher.
		GameObject exit = B.At(B.ListButton(list, buttons, "Exit", 104), 505.8f, 298.8f);
		B.Sprite(exit, "background", "button_exit");

		GameObject window = B.Child(panel, "Popup/Window");
		// Every window starts hidden with B.Off. Numbers repeat across windows: ExitButton is 108
		// in both Exit windows, and 115 in both GameOver windows.
		GameObject exitWin = B.Off(B.Child(window, "Exit"));
		B.ListButton(list, exitWin, "Button/ReplayButton", 116);
		B.Sprite(exitWin, "Button/ReplayButton/Background", "button_replay3");
		B.ListButton(list, exitWin, "Button/ExitButton", 108);
		B.ListButton(list, exitWin, "Button/CloseButton", 109);
		GameObject exitC = B.Off(B.Child(window, "Exit_Challenge"));
		B.ListButton(list, exitC, "Button/ExitButton", 108);
		B.ListButton(list, exitC, "Button/CloseButton", 109);
		GameObject replay = B.Off(B.Child(window, "Replay"));
		B.Label(replay, "TextGroup/Text_Stage", "0");
		B.Label(replay, "TextGroup/Text_Best", "0");
		B.ListButton(list, replay, "Button/AdButton", 110);
		B.ListButton(list, replay, "Button/ExitButton", 111);
		GameObject replayC = B.Off(B.Child(window, "ReplayC"));
		B.ListButton(list, replayC, "Button/OKButton", 112);
		B.ListButton(list, replayC, "Button/ExitButton", 113);
		GameObject lack = B.Off(B.Child(window, "Lack"));
		B.ListButton(list, lack, "Button/ExitButton", 114);
		GameObject gameOver = B.Off(B.Child(window, "GameOver"));
		B.Label(gameOver, "TextGroup/Text_Coin", "0");
		B.Label(gameOver, "TextGroup/Text_Pelmeni", "0");
		B.ListButton(list, gameOver, "Button/ExitButton", 115);
		GameObject gameOverC = B.Off(B.Child(window, "GameOver_Challenge"));
		B.Label(gameOverC, "TextGroup/Text_Stage", "0");
		B.Label(gameOverC, "TextGroup/Text_Best", "0");
		B.ListButton(list, gameOverC, "Button/ExitButton", 115);

		GameObject tutorial = B.Child(panel, "Tutorial");
		// All nine tutorial panels start hidden and close through the same number, 201.
		foreach (string name in new[] { "Tutorial_s01-1", "Tutorial_s01-2", "Tutorial_s02", "Tutorial_s03", "Tutorial_s04", "Tutorial_s05", "Tutorial_s06", "Tutorial_s07", "Tutorial_s08" })
			B.ListButton(list, B.Off(B.Child(tutorial, name)), "Close", 201);
		B.Off(B.Child(panel, "Loading"));

		DataManager data = B.Add<DataManager>(B.Path("DataManager"));
		data._heartSprite = new[] { B.Sprite(panel, "Top/Heart", "ui_heart") };
		data._heart = new[] { B.Label(panel, "Top/Heart/Count", "5") };
		data._maxHeart = new[] { B.Label(panel, "Top/Heart/Max", "/5") };
		// The timers get empty arrays rather than null, so this scene has no timer labels.
		data._timer24 = new UILabel[0];
		data._timer = new UILabel[0];
		data._gold = new[] { B.Label(panel, "Top/Gold/Count", "0") };
		data._coin = new[] { B.Label(panel, "Top/CoinCount/Count", "0") };

		GameObject stageTitle = B.Path("UI Root 2/Panel/StageTitle");
		UILabel level = B.Label(stageTitle, "Level", "STAGE");

		GameObject gameCamera = B.Path("Game Camera");
		gameCamera.tag = "MainCamera";
		gameCamera.AddComponent<Camera>();
		gameCamera.AddComponent<MeshRenderer>();
		gameCamera.AddComponent<_Fade>();

		GameObject stages = B.Path("Stage");
		LevelController levelCtl = B.Add<LevelController>(B.Path("LevelManager"));
		levelCtl._level = level.gameObject;
		levelCtl._stage = stages;
		// There is one slot per stage up to CSData.lastStage, and every slot holds the same
		// prefab.
		levelCtl._stagePrefab = new GameObject[CSData.lastStage];
		for (int i = 0; i < levelCtl._stagePrefab.Length; i++) levelCtl._stagePrefab[i] = stagePrefab;
		// Index 0 stays null; only index 1 holds the hero prefab.
		levelCtl._playerPrefab = new[] { null, PlayerPrefab("Player") };
		// stageIn lasts 0.5 s and fires addPlayer at 0.5 s. playAutomatically starts it with the
		// object, so the hero is added half a second in.
		B.Animate(levelCtl.gameObject, B.Anim("stageIn", 0.5f, 0.5f, "addPlayer")).playAutomatically = true;

		GameObject success = B.Off(B.Child(B.Path("SuccessCamera"), "Success"));
		// The Camera goes on SuccessCamera, the parent, which stays active while Success is
		// hidden.
		success.transform.parent.gameObject.AddComponent<Camera>();
		B.Child(success, "Score/Hole").AddComponent<SpriteRenderer>().sprite = B.Art("score_hole");
		for (int i = 1; i <= 3; i++) B.Child(success, "Score/Star" + i).AddComponent<SpriteRenderer>().sprite = B.Art("score_star");
		SuccessControl successCtl = success.AddComponent<SuccessControl>();
		// Each star effect carries a DestroyObject with lifeTime 1.
		successCtl.effectPrefab = Engine.Prefab("StarEffect", go =>
		{
			go.AddComponent<SpriteRenderer>().sprite = B.Art("star_effect");
			go.AddComponent<DestroyObject>().lifeTime = 1f;
		});
		// successProcess lets a tap skip to the next stage, so it comes after HotweenController has
		// shown the third star (1.25 s in); a held touch would otherwise load the next stage first.
		B.Animate(success, B.Anim("success", 2.5f, 0.2f, "playLaughSound", 0.6f, "showFirework", 0.6f, "playFireworkSound", 1.5f, "successProcess")).playAutomatically = true;
		GameObject fireworks = B.Path("Fireworks");
		B.Child(fireworks, "Firework1");
		B.Child(fireworks, "Firework2");
		// The "game" AudioSource does not play when it wakes.
		B.Path("game").AddComponent<AudioSource>().playOnAwake = false;

		GameBackground(stages, buttons, stageTitle, stagePrefab);
	}

	/// <summary>
	/// The backdrop: BackController's seven tilt-parallax layers, BackgroundController's grid of
	/// hidden blocks with its animation, the scrolling wall and the render-queue setter.
	/// </summary>
	static void GameBackground(GameObject stages, GameObject buttons, GameObject stageTitle, GameObject stagePrefab)
	{
		GameObject back = B.Path("Background");
		BackController backCtl = back.AddComponent<BackController>();
		backCtl._stage = stages;
		backCtl._controls = buttons;
		backCtl._stageTitle = stageTitle;
		// Writes into BackController's own layer and moveSpeed arrays, so they must hold seven
		// entries. Speeds rise by 0.5 per layer, from 0.5 for Layer1 to 3.5 for Layer7.
		for (int i = 0; i < 7; i++)
		{
			GameObject layer = B.Child(back, "Layer" + (i + 1));
			layer.AddComponent<SpriteRenderer>().sprite = B.Art("back_" + (i + 1));
			backCtl.layer[i] = layer.transform;
			backCtl.moveSpeed[i] = 0.5f + 0.5f * i;
		}
		MeshRenderer mesh = back.AddComponent<MeshRenderer>();
		LV0_RQChanger rq = back.AddComponent<LV0_RQChanger>();
		rq._meshRender = mesh;
		// The Background mesh gets render queue 1000 through LV0_RQChanger.
		rq._renderQueue = 1000;

		GameObject grid = B.Child(back, "Back");
		BackgroundController bg = grid.AddComponent<BackgroundController>();
		// The BlockN prefab is saved inactive, so every copy made from it starts hidden.
		bg._block = Engine.Prefab("BlockN", go =>
		{
			go.AddComponent<SpriteRenderer>().sprite = B.Art("back_block");
			go.SetActive(false);
		});
		bg._stage = stages;
		bg._controls = buttons;
		bg._stageTitle = stageTitle;
		bg._stagePrefab = stagePrefab;
		// Four 4-second clips go both into backAni and onto the grid's Animation.
		bg.backAni = new[] { B.Anim("back_1", 4f), B.Anim("back_2", 4f), B.Anim("back_3", 4f), B.Anim("back_4", 4f) };
		B.Animate(grid, bg.backAni);

		GameObject wall = B.Child(back, "Wall");
		for (int i = 0; i < 3; i++)
		{
			// The wall pieces sit at x 0, 12.8 and 25.6, each with its own Wall_Move.
			GameObject part = B.At(B.Child(wall, "Wall" + (i + 1)), 12.8f * i, 0f);
			part.AddComponent<SpriteRenderer>().sprite = B.Art("wall");
			part.AddComponent<Wall_Move>();
		}
	}
}
