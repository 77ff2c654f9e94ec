using UnityEngine;

static partial class Scenes
{
	static void MapEditor()
	{
		Debug.LogError("This scene is not set up yet");
	}
}
