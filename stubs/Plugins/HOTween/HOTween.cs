// Stand-in for HOTween's HOTween class: creates tweens and runs them, and the sequences played, every frame on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static readonly List<Sequence> sequences = new List<Sequence>();
		static GameObject runner;
		// When on, a tween that starts takes its properties over from the running tweens of the same target.
		static bool overwrite;

		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager)
		{
			overwrite = allowOverwriteManager;
			EnsureRunner();
		}

		// The tween starts at once (after its delay), unless it is put in a sequence.
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			tweens.Add(t);
			EnsureRunner();
			return t;
		}

		internal static void Detach(Tweener t)
		{
			tweens.Remove(t);
		}

		internal static void Run(Sequence s)
		{
			sequences.Add(s);
			EnsureRunner();
		}

		internal static void TakeOver(Tweener newer, List<string> propNames)
		{
			if (!overwrite)
			{
				return;
			}
			foreach (string name in propNames)
			{
				foreach (Tweener t in tweens)
				{
					if (t != newer && t.started && !t.complete && t.Animates(newer.target, name))
					{
						t.Drop(name);
					}
				}
				foreach (Sequence s in sequences)
				{
					s.TakeOver(newer, name);
				}
			}
		}

		static void EnsureRunner()
		{
			if (runner)
			{
				return;
			}
			runner = new GameObject("HOTween");
			runner.AddComponent<HOTweenRunner>();
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}

		internal static void Step(float dt)
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (!t.complete && !t.TargetGone)
				{
					try
					{
						t.Advance(dt);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				if (t.complete || t.TargetGone)
				{
					tweens.Remove(t);
				}
			}
			foreach (Sequence s in sequences.ToArray())
			{
				bool done = true;
				try
				{
					done = s.Advance(dt);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				if (done)
				{
					sequences.Remove(s);
				}
			}
		}
	}

	// The hidden object's script that advances every tween once a frame.
	internal class HOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			HOTween.Step(Time.deltaTime);
		}
	}
}
