// Stand-in for HOTween's easing equations: maps a tween's time fraction to its value fraction.
using System;

namespace Holoville.HOTween
{
	internal static class Easing
	{
		const float BackOvershoot = 1.70158f;
		// The Elastic period, as a fraction of the tween's duration.
		const float ElasticPeriod = 0.3f;

		internal static float Evaluate(EaseType type, float t, float amount)
		{
			if (t <= 0f)
			{
				return 0f;
			}
			if (t >= 1f)
			{
				return 1f;
			}
			switch (type)
			{
			case EaseType.Linear:
				return t;
			case EaseType.EaseOutQuad:
				return -t * (t - 2f);
			case EaseType.EaseOutBack:
				{
					float s = float.IsNaN(amount) ? BackOvershoot : amount;
					float u = t - 1f;
					return u * u * ((s + 1f) * u + s) + 1f;
				}
			case EaseType.EaseInOutBack:
				{
					float s = (float.IsNaN(amount) ? BackOvershoot : amount) * 1.525f;
					float u = t * 2f;
					if (u < 1f)
					{
						return 0.5f * (u * u * ((s + 1f) * u - s));
					}
					u -= 2f;
					return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
				}
			case EaseType.EaseOutElastic:
				{
					float p = ElasticPeriod;
					float a = float.IsNaN(amount) ? 0f : amount;
					float s;
					if (a < 1f)
					{
						a = 1f;
						s = p / 4f;
					}
					else
					{
						s = p / (2f * (float)Math.PI) * (float)Math.Asin(1f / a);
					}
					return a * (float)Math.Pow(2.0, -10.0 * t) * (float)Math.Sin((t - s) * (2.0 * Math.PI) / p) + 1f;
				}
			}
			// Any ease type not handled above falls back to linear here, while HOTween has its own
			// curve for each type.
			return t;
		}
	}
}
