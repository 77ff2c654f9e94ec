// 07_map_editor: the prefabs of the stage: the editor cell with one child per block kind (the names
// MapEditBlockState sets and the map stores), the goal, and the hero of test and shared play.
using UnityEngine;

static partial class Scenes
{
	// The cells are 0.75 units apart; a block fills its cell.
	const float MapCell = 0.75f;

	static GameObject MapCellPrefab()
	{
		return Engine.Prefab("Block", cell =>
		{
			B.Add<MapEditorBlock>(cell);
			// The pointer's collider: a 3D one, so the cell takes no part in the 2D physics.
			B.Add<BoxCollider>(cell).size = new Vector3(MapCell, MapCell, 0.2f);

			GameObject coin = MapCellChild(cell, "Coin", "Coin", false);
			CoinController spin = B.Add<CoinController>(coin);
			for (int i = 0; i < 8; i++) spin._coin[i] = B.Art("coin_" + i);
			MapCircle(coin, 0.3f);
			MapFade(coin);

			GameObject fading = MapCellChild(cell, "BlockF", "BlockF", true);
			B.Add<csFBlock>(fading)._sprite = new[] { B.Art("blockF_0"), B.Art("blockF_1"), B.Art("blockF_2") };
			MapFade(fading);

			MapCellChild(cell, "BlockN", "Untagged", true);

			GameObject pad = MapCellChild(cell, "Block2J", "Block2J", true);
			MapJumpSprites(B.Add<JumpController>(pad), "block2J");

			GameObject fadingPad = MapCellChild(cell, "BlockFJ", "BlockFJ", true);
			MapJumpSprites(B.Add<JumpController>(fadingPad), "blockFJ");
			MapFade(fadingPad);

			MapCannon(MapCellChild(cell, "BlockLJ", "BlockLJ", true));
			GameObject right = MapCellChild(cell, "BlockRJ", "BlockRJ", true);
			right.transform.localScale = new Vector3(-1f, 1f, 1f);
			MapCannon(right);

			// The spikes: one kind turned four ways.
			MapCellChild(cell, "BlockUT", "BlockT", true);
			MapCellChild(cell, "BlockDT", "BlockT", true).transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
			MapCellChild(cell, "BlockRT", "BlockT", true).transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
			MapCellChild(cell, "BlockLT", "BlockT", true).transform.localRotation = Quaternion.Euler(0f, 0f, 90f);

			GameObject spring = MapCellChild(cell, "BlockSPB", "BlockSPB", true);
			SPBController launch = B.Add<SPBController>(spring);
			for (int i = 0; i < launch._sp.Length; i++) launch._sp[i] = B.Art("blockSPB_" + i);

			GameObject item = MapCellChild(cell, "BloodA", "DoubleJump", false);
			AnimController anim = B.Add<AnimController>(item);
			anim._sp = new[] { B.Art("bloodA_0"), B.Art("bloodA_1") };
			MapCircle(item, 0.3f);
			MapFade(item);
		});
	}

	// A block kind: inactive until painted, a sprite, and a solid box on the ground layer (items
	// get a trigger circle instead).
	static GameObject MapCellChild(GameObject cell, string name, string tag, bool solid)
	{
		GameObject go = B.Off(B.Child(cell, name));
		go.tag = tag;
		B.Add<SpriteRenderer>(go).sprite = B.Art(name);
		if (solid)
		{
			go.layer = MapGroundLayer();
			B.Add<BoxCollider2D>(go).size = new Vector2(MapCell, MapCell);
		}
		return go;
	}

	static void MapCircle(GameObject go, float radius)
	{
		CircleCollider2D circle = B.Add<CircleCollider2D>(go);
		circle.radius = radius;
		circle.isTrigger = true;
	}

	static void MapFade(GameObject go)
	{
		FadeObjectController fade = B.Add<FadeObjectController>(go);
		fade._sr = go.GetComponent<SpriteRenderer>();
	}

	static void MapJumpSprites(JumpController pad, string art)
	{
		for (int i = 0; i < pad.jumpSprite.Length; i++) pad.jumpSprite[i] = B.Art(art + "_" + i);
	}

	static void MapCannon(GameObject go)
	{
		csCannonBlock cannon = B.Add<csCannonBlock>(go);
		for (int i = 0; i < cannon._cannon.Length; i++) cannon._cannon[i] = B.Art("cannon_" + i);
	}

	static int MapGroundLayer()
	{
		return 8;
	}

	static GameObject MapGoalPrefab()
	{
		return Engine.Prefab("Goal", goal =>
		{
			goal.tag = "nextlevel";
			SpriteRenderer sr = B.Add<SpriteRenderer>(goal);
			sr.sprite = B.Art("goal");
			MapCircle(goal, 0.4f);
			FadeObjectController fade = B.Add<FadeObjectController>(goal);
			fade._sr = sr;
			GameObject pelmeni = B.Child(goal, "pelmeni");
			B.Add<SpriteRenderer>(pelmeni).sprite = B.Art("pelmeni_0");
			B.Add<AnimController>(pelmeni)._sp = new[] { B.Art("pelmeni_0"), B.Art("pelmeni_1") };
			B.Off(B.Child(goal, "Particle System1"));
			B.Off(B.Child(goal, "Particle System2"));
		});
	}

	static GameObject MapPlayerPrefab()
	{
		return Engine.Prefab("Player", player =>
		{
			player.tag = "Player";
			Rigidbody2D body = B.Add<Rigidbody2D>(player);
			body.mass = 0.25f;
			B.Add<CircleCollider2D>(player).radius = 0.3f;
			SpriteRenderer sprite = B.Add<SpriteRenderer>(B.Child(player, "Sprite"));
			sprite.sprite = B.Art("cz_0");
			B.Add<SpriteRenderer>(B.Child(player, "Shadow")).sprite = B.Art("shadow");
			PlayerMovement move = B.Add<PlayerMovement>(player);
			move.dirRight = true;
			move.facingRight = true;
			move.ground = 1 << MapGroundLayer();
			move.CZ = new[] { B.Art("cz_0"), B.Art("cz_1"), B.Art("cz_2"), B.Art("cz_3") };
			move.groundcheck = B.At(B.Child(player, "groundcheck"), 0f, -0.35f).transform;
			move.lGroundcheck = B.At(B.Child(player, "lGroundcheck"), -0.25f, -0.35f).transform;
			move.rGroundcheck = B.At(B.Child(player, "rGroundcheck"), 0.25f, -0.35f).transform;
			move.rightcheck = B.At(B.Child(player, "rightcheck"), 0.35f, 0f).transform;
			move.leftcheck = B.At(B.Child(player, "leftcheck"), -0.35f, 0f).transform;
			move.upcheck = B.At(B.Child(player, "upcheck"), 0f, 0.35f).transform;
			PlayerJump jump = B.Add<PlayerJump>(player);
			jump.groundcheck = move.groundcheck;
			jump.ground = move.ground;
			GhostController ghost = B.Add<GhostController>(player);
			ghost.ghost_spr = B.Art("ghost");
			ghost._sr = sprite;
		});
	}
}
