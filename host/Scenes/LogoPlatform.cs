// 01_logo: the kept managers of the platforms and background jobs.
using UnityEngine;

static partial class Scenes
{
	static void PlatformManagers()
	{
	}
}
