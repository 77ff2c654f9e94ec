// Stand-in for HOTween's Tweener: one tween of named properties or fields of a target, from their values at its start to the given values.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		class PropTween
		{
			public string name;
			public object endValue;
			public bool relative;
			public FieldInfo field;
			public PropertyInfo property;
			public object from;
			public object to;
		}

		internal readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<PropTween> props = new List<PropTween>();
		float elapsed;
		internal bool started;
		internal bool complete;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms ?? new TweenParms();
			foreach (TweenParms.PropSpec spec in this.parms.props)
			{
				PropTween p = new PropTween();
				p.name = spec.name;
				p.endValue = spec.value;
				p.relative = spec.relative;
				if (target != null)
				{
					Type type = target.GetType();
					p.property = type.GetProperty(spec.name, BindingFlags.Public | BindingFlags.Instance);
					if (p.property == null || !p.property.CanWrite)
					{
						p.property = null;
						p.field = type.GetField(spec.name, BindingFlags.Public | BindingFlags.Instance);
					}
				}
				if (p.property == null && p.field == null)
				{
					Debug.LogWarning("HOTween: " + (target == null ? "null" : target.GetType().Name) + " has no property or field named " + spec.name);
					continue;
				}
				props.Add(p);
			}
		}

		// The delay and the tween itself.
		internal float TotalTime
		{
			get { return parms.delay + duration; }
		}

		// True once the target is a destroyed engine object.
		internal bool TargetGone
		{
			get
			{
				UnityEngine.Object o = target as UnityEngine.Object;
				return ReferenceEquals(target, null) || (!ReferenceEquals(o, null) && !o);
			}
		}

		internal void Advance(float dt)
		{
			elapsed += dt;
			GoTo(elapsed);
		}

		internal bool Animates(object other, string propName)
		{
			if (!ReferenceEquals(other, target))
			{
				return false;
			}
			foreach (PropTween p in props)
			{
				if (p.name == propName)
				{
					return true;
				}
			}
			return false;
		}

		// Stops tweening a property that a newer tween of the same target has taken over; a tween
		// left with nothing to tween is over, without its callback.
		internal void Drop(string propName)
		{
			props.RemoveAll(p => p.name == propName);
			if (props.Count == 0)
			{
				complete = true;
			}
		}

		// Sets the properties as they are at time t, counted from when the tween (its delay
		// included) began.
		internal void GoTo(float t)
		{
			if (complete || t < parms.delay)
			{
				return;
			}
			if (!started)
			{
				started = true;
				foreach (PropTween p in props)
				{
					p.from = Get(p);
					if (p.property != null && p.property.PropertyType == typeof(Quaternion))
					{
						p.from = ((Quaternion)p.from).eulerAngles;
					}
					p.to = p.relative ? Add(p.from, p.endValue) : p.endValue;
				}
				HOTween.TakeOver(this, PropNames());
				if (complete)
				{
					return;
				}
			}
			float f = (duration > 0f) ? (t - parms.delay) / duration : 1f;
			if (f > 1f)
			{
				f = 1f;
			}
			float e = Easing.Evaluate(parms.easeType, f, parms.easeAmount);
			foreach (PropTween p in props)
			{
				object v = Lerp(p.from, p.to, e);
				if (p.property != null && p.property.PropertyType == typeof(Quaternion) && v is Vector3)
				{
					v = Quaternion.Euler((Vector3)v);
				}
				Set(p, v);
			}
			if (f >= 1f)
			{
				complete = true;
				if (parms.onStepComplete != null)
				{
					parms.onStepComplete();
				}
			}
		}

		List<string> PropNames()
		{
			List<string> names = new List<string>();
			foreach (PropTween p in props)
			{
				names.Add(p.name);
			}
			return names;
		}

		object Get(PropTween p)
		{
			return (p.property != null) ? p.property.GetValue(target, null) : p.field.GetValue(target);
		}

		void Set(PropTween p, object v)
		{
			if (p.property != null)
			{
				p.property.SetValue(target, v, null);
			}
			else
			{
				p.field.SetValue(target, v);
			}
		}

		static object Add(object a, object b)
		{
			if (a is Vector3 && b is Vector3)
			{
				return (Vector3)a + (Vector3)b;
			}
			if (a is Vector2 && b is Vector2)
			{
				return (Vector2)a + (Vector2)b;
			}
			if (a is Color && b is Color)
			{
				Color x = (Color)a, y = (Color)b;
				return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
			}
			return Convert.ToSingle(a) + Convert.ToSingle(b);
		}

		// Unclamped, so the Back and Elastic curves overshoot.
		static object Lerp(object a, object b, float e)
		{
			if (a is Vector3 && b is Vector3)
			{
				Vector3 x = (Vector3)a, y = (Vector3)b;
				return new Vector3(x.x + (y.x - x.x) * e, x.y + (y.y - x.y) * e, x.z + (y.z - x.z) * e);
			}
			if (a is Vector2 && b is Vector2)
			{
				Vector2 x = (Vector2)a, y = (Vector2)b;
				return new Vector2(x.x + (y.x - x.x) * e, x.y + (y.y - x.y) * e);
			}
			if (a is Color && b is Color)
			{
				Color x = (Color)a, y = (Color)b;
				return new Color(x.r + (y.r - x.r) * e, x.g + (y.g - x.g) * e, x.b + (y.b - x.b) * e, x.a + (y.a - x.a) * e);
			}
			// Any type other than Vector3, Vector2 or Color is tweened as a float in this stub,
			// while HOTween tweens each type (int, Rect, Quaternion, string and more) with its own
			// plug-in.
			float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
			return fa + (fb - fa) * e;
		}
	}
}
