// Stand-in for HOTween's TweenParms: the chained settings of a tween (properties, ease, delay, completion callback).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal class PropSpec
		{
			public string name;
			public object value;
			public bool relative;
		}

		internal readonly List<PropSpec> props = new List<PropSpec>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		// Overshoot for the Back curves, amplitude for Elastic; NaN = the curve's default.
		internal float easeAmount = float.NaN;
		internal float delay = 0f;
		internal TweenDelegate.TweenCallback onStepComplete;

		public TweenParms Prop(string propName, object endValue)
		{
			return Prop(propName, endValue, false);
		}

		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			PropSpec p = new PropSpec();
			p.name = propName;
			p.value = endValue;
			p.relative = isRelative;
			props.Add(p);
			return this;
		}

		public TweenParms Ease(EaseType ease)
		{
			easeType = ease;
			easeAmount = float.NaN;
			return this;
		}

		public TweenParms Ease(EaseType ease, float overshootOrAmplitude)
		{
			easeType = ease;
			easeAmount = overshootOrAmplitude;
			return this;
		}

		public TweenParms Delay(float seconds)
		{
			delay = seconds;
			return this;
		}

		public TweenParms OnStepComplete(TweenDelegate.TweenCallback callback)
		{
			onStepComplete = callback;
			return this;
		}
	}
}
