// Stand-in for HOTween's EaseType: the easing curves the scripts name, Linear, and EaseOutQuad (HOTween's default).
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutQuad,
		EaseOutBack,
		EaseInOutBack,
		EaseOutElastic
	}
}
