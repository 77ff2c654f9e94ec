// Helpers the scene setups use to create, in code, only the objects, components and field values
// that the scripts look up or wire. The art is blank: named sprites and clips of a length.
using System;
using NguiExtend;
using UnityEngine;

static class B
{
	/// <summary>Creates (or reuses) every object along a path from the root, and returns the last.</summary>
	public static GameObject Path(string path)
	{
		GameObject parent = null;
		foreach (string part in path.Split('/'))
		{
			Transform found = null;
			if (parent != null) found = parent.transform.Find(part);
			else
				foreach (GameObject root in Engine.Roots())
					if (root.name == part) { found = root.transform; break; }
			parent = found != null ? found.gameObject : Obj(part, parent);
		}
		return parent;
	}

	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>Creates a path of children under a parent (reusing existing ones).</summary>
	public static GameObject Child(GameObject parent, string path)
	{
		GameObject go = parent;
		foreach (string part in path.Split('/'))
		{
			Transform found = go.transform.Find(part);
			go = found != null ? found.gameObject : Obj(part, go);
		}
		return go;
	}

	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static GameObject At(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string path, string text)
	{
		GameObject go = Child(parent, path);
		UILabel label = go.GetComponent<UILabel>() ?? go.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static UISprite Sprite(GameObject parent, string path, string spriteName)
	{
		GameObject go = Child(parent, path);
		UISprite sprite = go.GetComponent<UISprite>() ?? go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A tappable widget: a collider for the touch and a UIButtonMessage to the target.</summary>
	public static GameObject Button(GameObject parent, string path, GameObject target, string functionName)
	{
		GameObject go = Child(parent, path);
		if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
		if (target != null)
		{
			UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
			msg.target = target;
			msg.functionName = functionName;
		}
		return go;
	}

	/// <summary>A button of an NguiExButtonList: NGUI sends its id to the OnBtnMsg beside the list.</summary>
	public static GameObject ListButton(NguiExButtonList list, GameObject parent, string path, int id)
	{
		GameObject go = Child(parent, path);
		if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
		NguiExButtonListObject btn = go.GetComponent<NguiExButtonListObject>() ?? go.AddComponent<NguiExButtonListObject>();
		btn._id = id;
		list._buttonList.Add(new NguiExButtonList.Button { btn_ = btn });
		return go;
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	public static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	public static AnimationClip Anim(string name, float length, params object[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		for (int i = 0; i + 1 < events.Length; i += 2)
			clip.AddEvent(new AnimationEvent { time = Convert.ToSingle(events[i]), functionName = (string)events[i + 1] });
		return clip;
	}

	public static Animation Animate(GameObject go, params AnimationClip[] clips)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		anim.playAutomatically = false;
		foreach (AnimationClip c in clips) anim.AddClip(c, c.name);
		return anim;
	}
}
