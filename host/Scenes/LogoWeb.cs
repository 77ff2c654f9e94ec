// 01_logo: the kept managers of the web services (server time, cross-promotion).
using UnityEngine;

static partial class Scenes
{
	static void WebManagers()
	{
	}
}
