// 02_title: the loading page that counts up and loads the opening.
using UnityEngine;

static partial class Scenes
{
	static void Title()
	{
		GameObject root = B.Path("UI Root");
		EnterLoadPage page = B.Add<EnterLoadPage>(B.Child(root, "Panel"));
		page.ScriptPercent = B.Add<UISlider>(B.Child(root, "Panel/Slider"));
		page.textScript = B.Label(root, "Panel/Percent", "0%");
	}
}
