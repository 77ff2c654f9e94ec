using UnityEngine;

static partial class Scenes
{
	static void Game()
	{
		Debug.LogError("This scene is not set up yet");
	}
}
