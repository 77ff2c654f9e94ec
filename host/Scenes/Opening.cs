using UnityEngine;

static partial class Scenes
{
	static void Opening()
	{
		Debug.LogError("This scene is not set up yet");
	}
}
