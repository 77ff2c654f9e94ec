// Stand-in for HOTween's Sequence: tweens laid out on one timeline (one after another, or at set times), run when Play is called.
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class Sequence
	{
		class Item
		{
			public float at;
			public Tweener tween;
		}

		readonly List<Item> items = new List<Item>();
		float length;
		float elapsed;
		bool playing;

		// Places the tween after the end of everything already in the sequence.
		public void Append(Tweener tween)
		{
			Insert(length, tween);
		}

		public void Insert(float time, Tweener tween)
		{
			if (tween == null)
			{
				return;
			}
			HOTween.Detach(tween);
			Item item = new Item();
			item.at = time;
			item.tween = tween;
			items.Add(item);
			if (time + tween.TotalTime > length)
			{
				length = time + tween.TotalTime;
			}
		}

		public void Play()
		{
			if (playing)
			{
				return;
			}
			playing = true;
			HOTween.Run(this);
		}

		// Returns true once every tween of the sequence has run.
		internal bool Advance(float dt)
		{
			elapsed += dt;
			foreach (Item item in items)
			{
				if (!item.tween.complete && !item.tween.TargetGone)
				{
					item.tween.GoTo(elapsed - item.at);
				}
			}
			return elapsed >= length;
		}

		internal void TakeOver(Tweener newer, string propName)
		{
			foreach (Item item in items)
			{
				if (item.tween != newer && item.tween.started && !item.tween.complete && item.tween.Animates(newer.target, propName))
				{
					item.tween.Drop(propName);
				}
			}
		}
	}
}
