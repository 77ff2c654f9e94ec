// 07_map_editor: the prefabs of the stage: the editor cell with one child per block kind (the names
// MapEditBlockState sets and the map stores) and the goal. The hero is the game's player prefab.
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
			go.layer = GroundLayer;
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
}
