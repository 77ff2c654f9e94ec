// 04_game: the placeholder stage (one small layout used for every stage, with one of each block
// kind the player scripts react to) and the player prefab (reused by the map editor's setup).
using UnityEngine;

static partial class Scenes
{
	public const int GroundLayer = 8;
	public const int PlayerLayer = 9;
	public const int SuccessLayer = 19;

	/// <summary>The project's layer table: the ground the probes test, the player, Success.</summary>
	public static void DefineLayers()
	{
		LayerMask.StandInDefine(GroundLayer, "Ground");
		LayerMask.StandInDefine(PlayerLayer, "Player");
		LayerMask.StandInDefine(SuccessLayer, "Success");
	}

	static Sprite[] Arts(string name, int count)
	{
		Sprite[] list = new Sprite[count];
		for (int i = 0; i < count; i++) list[i] = B.Art(name + "_" + i);
		return list;
	}

	/// <summary>A puff left where a block or coin starts to fade; it removes itself.</summary>
	static GameObject PuffPrefab()
	{
		return Engine.Prefab("Puff", go =>
		{
			go.AddComponent<SpriteRenderer>().sprite = B.Art("puff");
			go.AddComponent<DestroyObject>().lifeTime = 0.5f;
		});
	}

	/// <summary>
	/// The hero: PlayerMovement, PlayerJump, GhostController, a body of mass 0.25 (a normal bounce
	/// of force 100 rises about 2.3 units against gravity 14, clearing one block), a circle collider,
	/// the Sprite and Shadow children and the probe points.
	/// </summary>
	public static GameObject PlayerPrefab(string name)
	{
		LayerMask ground = 1 << GroundLayer;
		GameObject ghost = Engine.Prefab("Ghost", go =>
		{
			UISprite sprite = go.AddComponent<UISprite>();
			sprite.spriteName = "ghost";
			FadeOutController fade = go.AddComponent<FadeOutController>();
			fade._sr = sprite;
		});
		return Engine.Prefab(name, go =>
		{
			go.tag = "Player";
			go.layer = PlayerLayer;
			Rigidbody2D body = go.AddComponent<Rigidbody2D>();
			body.mass = 0.25f;
			go.AddComponent<CircleCollider2D>().radius = 0.4f;
			GameObject spriteGo = B.Child(go, "Sprite");
			SpriteRenderer sr = spriteGo.AddComponent<SpriteRenderer>();
			sr.sprite = B.Art("hero_0");
			GameObject shadow = B.At(B.Child(go, "Shadow"), 0f, -0.45f);
			shadow.AddComponent<SpriteRenderer>().sprite = B.Art("shadow");
			shadow.AddComponent<ShadowController>();

			PlayerMovement move = go.AddComponent<PlayerMovement>();
			move.dirRight = true;
			move.facingRight = true;
			move.ground = ground;
			move.groundcheck = B.At(B.Child(go, "groundcheck"), 0f, -0.45f).transform;
			move.lGroundcheck = B.At(B.Child(go, "lGroundcheck"), -0.3f, -0.45f).transform;
			move.rGroundcheck = B.At(B.Child(go, "rGroundcheck"), 0.3f, -0.45f).transform;
			move.upcheck = B.At(B.Child(go, "upcheck"), 0f, 0.45f).transform;
			move.rightcheck = B.At(B.Child(go, "rightcheck"), 0.45f, 0f).transform;
			move.leftcheck = B.At(B.Child(go, "leftcheck"), -0.45f, 0f).transform;
			move.CZ = new Sprite[] { B.Art("hero_0"), B.Art("hero_cling"), B.Art("hero_blood"), B.Art("hero_blood_cling") };

			PlayerJump jump = go.AddComponent<PlayerJump>();
			jump.groundcheck = move.groundcheck;
			jump.ground = ground;

			GhostController ghostCtl = go.AddComponent<GhostController>();
			ghostCtl.ghost_spr = B.Art("hero_ghost");
			ghostCtl._sr = sr;
			ghostCtl.ghost = ghost;
		});
	}

	static GameObject Block(GameObject parent, string path, string tag, float x, float y, string art)
	{
		GameObject go = B.At(B.Child(parent, path), x, y);
		go.tag = tag;
		go.layer = GroundLayer;
		go.AddComponent<SpriteRenderer>().sprite = B.Art(art);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static FadeObjectController Fading(GameObject go, GameObject puff)
	{
		FadeObjectController fade = go.AddComponent<FadeObjectController>();
		fade._sr = go.GetComponent<SpriteRenderer>();
		fade.effect = puff;
		return fade;
	}

	static GameObject Trigger(GameObject parent, string path, string tag, float x, float y, float radius, string art)
	{
		GameObject go = B.At(B.Child(parent, path), x, y);
		go.tag = tag;
		go.AddComponent<SpriteRenderer>().sprite = B.Art(art);
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.radius = radius;
		c.isTrigger = true;
		return go;
	}

	/// <summary>
	/// The placeholder stage. A row of 1x1 blocks at y = -2; the hero spawns at (0, 0). Right of it:
	/// coins, the fading BlockF and the fading jump pad BlockFJ over a moving block that runs between
	/// two springs, the double-jump item, the gourd bottle under two blocks, the ButtonZone, the jump
	/// pad Block2J, the spring BlockSPB under a ceiling, and the goal before a wall. Left of it: a pit,
	/// spikes, then the cannons BlockRJ and BlockLJ facing each other one step up over pits, and a
	/// wall topped by a spike; the gourd's level flight to the left ends at that wall, over BlockRJ.
	/// The Border lies below everything.
	/// </summary>
	static GameObject StagePrefab()
	{
		GameObject puff = PuffPrefab();
		return Engine.Prefab("StagePlaceholder", stage =>
		{
			GameObject blocks = B.Child(stage, "Blocks");
			foreach (int x in new[] { -6, -1, 0, 1, 2, 4, 6, 7, 8, 9, 11, 12, 13 })
				Block(blocks, "BlockN" + (x + 10).ToString("00"), "Untagged", x, -2f, "block_n");
			for (int y = -1; y <= 2; y++)
			{
				Block(blocks, "WallL" + (y + 2), "Untagged", -8f, y, "block_n");
				Block(blocks, "WallR" + (y + 2), "Untagged", 15f, y, "block_n");
			}
			// The spring's flight ends where the hero's head meets a block: this one.
			Block(blocks, "Ceiling", "Untagged", 12f, 3f, "block_n");
			// The gourd keeps the hero's rise with gravity off until its head meets a block, so a
			// rise needs these; entered while falling, the level flight starts at once.
			Block(blocks, "GourdCeiling1", "Untagged", 8f, 2.5f, "block_n");
			Block(blocks, "GourdCeiling2", "Untagged", 9f, 2.5f, "block_n");

			GameObject spikes = B.Child(stage, "Spikes");
			Block(spikes, "BlockT1", "BlockT", -3f, -2f, "block_t");
			Block(spikes, "BlockT2", "BlockT", -4f, -2f, "block_t");
			// The left wall's top block is a spike too: the gourd's flight ends on it when the hero
			// rose into the gourd (the rise stops under its ceiling blocks).
			B.Child(blocks, "WallL4").tag = "BlockT";

			// The cannons face each other one step up over pits, past the spikes (the hero, hidden while
			// a cannon loads, falls into the pit and is set back on it): each sends the hero flying
			// level over the gap to the other.
			csCannonBlock lj = Block(stage, "BlockLJ", "BlockLJ", -5f, -1f, "block_lj_0").AddComponent<csCannonBlock>();
			lj._cannon = Arts("block_lj", 4);
			csCannonBlock rj = Block(stage, "BlockRJ", "BlockRJ", -7f, -1f, "block_rj_0").AddComponent<csCannonBlock>();
			rj._cannon = Arts("block_rj", 4);
			// Stage 58's right cannon has a child "Collider" that the hero's entry turns off; here a
			// trigger, so that it changes nothing on the other stages.
			B.Child(rj.gameObject, "Collider").AddComponent<BoxCollider2D>().isTrigger = true;

			GameObject f = Block(stage, "BlockF", "BlockF", 3f, -2f, "block_f_0");
			f.AddComponent<csFBlock>()._sprite = Arts("block_f", 3);
			Fading(f, puff);

			GameObject fj = Block(stage, "BlockFJ", "BlockFJ", 5f, -2f, "block_fj_0");
			fj.AddComponent<JumpController>().jumpSprite = Arts("block_fj", 3);
			Fading(fj, puff);

			GameObject j2 = Block(stage, "Block2J", "Block2J", 10f, -2f, "block_2j_0");
			j2.AddComponent<JumpController>().jumpSprite = Arts("block_2j", 3);

			GameObject spb = Block(stage, "BlockSPB", "BlockSPB", 12f, -1f, "block_spb_0");
			spb.AddComponent<SPBController>()._sp = Arts("block_spb", 4);

			// The moving block runs under the fading blocks, turned by the springs at its ends.
			GameObject mv = Block(stage, "BlockMV", "BlockMV", 4f, -3.6f, "block_mv");
			mv.GetComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
			Rigidbody2D mvBody = mv.AddComponent<Rigidbody2D>();
			mvBody.gravityScale = 0f;
			mv.AddComponent<csMoveBlock>().speed = 1f;
			foreach (string side in new[] { "BlockSPL", "BlockSPR" })
			{
				GameObject sp = B.At(B.Child(stage, side), side == "BlockSPL" ? 1.5f : 6.5f, -3.6f);
				sp.tag = "BlockSP";
				sp.AddComponent<SpriteRenderer>().sprite = B.Art("block_sp_0");
				sp.AddComponent<BoxCollider2D>().isTrigger = true;
				sp.AddComponent<csSpringBlock>()._sp = Arts("block_sp", 4);
			}

			GameObject coins = B.Child(stage, "Coin");
			float[] coinX = { 1.5f, 4f, 7.5f };
			for (int i = 0; i < coinX.Length; i++)
			{
				GameObject coin = Trigger(coins, "Coin" + (i + 1), "Coin", coinX[i], 0.3f, 0.4f, "coin_0");
				coin.AddComponent<CoinController>()._coin = Arts("coin", 8);
				Fading(coin, puff);
			}

			GameObject blood = Trigger(B.Child(stage, "Items"), "BloodA1", "DoubleJump", 6f, -0.6f, 0.3f, "blood_a");
			Fading(blood, puff);

			GameObject gourd = Trigger(stage, "Gourd", "Untagged", 8.5f, 0.2f, 0.3f, "gourd");
			gourd.AddComponent<csGourBottle>();
			Fading(gourd, puff);

			GameObject zone = B.At(B.Child(stage, "ButtonZone"), 9f, 0f);
			zone.tag = "ButtonZone";
			BoxCollider2D zoneBox = zone.AddComponent<BoxCollider2D>();
			zoneBox.size = new Vector2(0.5f, 4f);
			zoneBox.isTrigger = true;

			GameObject goal = Trigger(B.Child(stage, "Goals"), "Goal", "nextlevel", 14f, -0.8f, 0.5f, "goal_0");
			goal.AddComponent<AnimController>()._sp = Arts("goal", 2);
			Fading(goal, null);
			B.Child(goal, "Particle System1");
			B.Child(goal, "Particle System2");

			GameObject border = B.At(B.Child(stage, "Border"), 3f, -7f);
			border.tag = "Border";
			BoxCollider2D borderBox = border.AddComponent<BoxCollider2D>();
			borderBox.size = new Vector2(40f, 1f);
			borderBox.isTrigger = true;

			GameObject respawn = B.Child(stage, "respawn");
			respawn.AddComponent<respawnController>();
			Animation anim = B.Animate(respawn, B.Anim("respawn", 0.5f, 0.5f, "setItem"));
			anim.playAutomatically = true;
		});
	}
}
