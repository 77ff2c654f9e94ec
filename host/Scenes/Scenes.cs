// The scene setups the start program registers, in build order; each scene has its own file.
using UnityEngine;

static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("01_logo", Logo);
		Engine.RegisterScene("02_title", Title);
		Engine.RegisterScene("03_opening", Opening);
		Engine.RegisterScene("04_game", Game);
		Engine.RegisterScene("07_map_editor", MapEditor);
	}
}
