// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): only the members the game's scripts call, run by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public interface IWaitable
	{
		bool keepWaiting { get; }
	}

	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && c._gameObject != null ? c._gameObject.name : _name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c._gameObject != null) { c._gameObject.name = value; return; }
				string old = _name;
				_name = value ?? "";
				if (this is GameObject) Engine.Rename((GameObject)this, old);
			}
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null) return !this;
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
			if (!go) return;
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.kept = true;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, null, null);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool isPrefab;
		internal bool kept;
		internal long order;
		string _tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			order = Engine.NextOrder();
			isPrefab = Engine.buildingPrefab;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			this.name = name;
			Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return _tag; }
			// This stub accepts any tag string, while Unity throws when a tag is not defined in
			// the project's tag list.
			set { string old = _tag; _tag = value ?? "Untagged"; Engine.Retag(this, old); }
		}

		public bool CompareTag(string t)
		{
			return _tag == t;
		}

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; t != null; t = t.parentInternal)
					if (!t.gameObject._activeSelf) return false;
				return true;
			}
		}

		internal bool live
		{
			get { return !destroyed && !isPrefab; }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool before = activeInHierarchy;
			_activeSelf = value;
			bool after = activeInHierarchy;
			if (before != after && live) Engine.ActivationChanged(this, after);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = Broadcast(this, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool any = Engine.Send(go, methodName, parameter, parameter != null);
			foreach (Transform child in go.transform.Children())
				any |= Broadcast(child.gameObject, methodName, parameter);
			return any;
		}

		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}

		public static GameObject FindWithTag(string tag)
		{
			// In this stub a tag that is not defined just finds nothing and gives null, while
			// Unity throws for it.
			GameObject[] all = Engine.FindAllWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.FindAllWithTag(tag);
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
			internal set { _gameObject = value; }
		}

		public Transform transform { get { return _gameObject.transform; } }

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return _gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName)
		{
			_gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			_gameObject.SendMessage(methodName, value);
		}

	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool awoken;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && !destroyed && gameObject.live && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
			}
		}

		internal virtual void EngineUpdate(float dt)
		{
		}

		internal virtual void EngineEnable()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// In this stub the routine starts and runs to its first yield even on an inactive
			// object, while Unity refuses with an error that the game object is inactive.
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = Engine.Call(this, methodName, value, value != null, false);
			IEnumerator e = r as IEnumerator;
			if (e == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, e);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}

	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentInternal;
		readonly List<Transform> children = new List<Transform>();
		internal Vector3 _localPosition = Vector3.zero;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal List<Transform> Children()
		{
			return new List<Transform>(children);
		}

		internal List<Transform> ChildList { get { return children; } }

		public new Transform transform { get { return this; } }

		public Transform parent
		{
			get { return parentInternal; }
			set { SetParent(value); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentInternal) return;
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			bool before = gameObject.activeInHierarchy;
			if (parentInternal != null) parentInternal.children.Remove(this);
			else Engine.RootRemoved(gameObject);
			parentInternal = p;
			if (p != null) p.children.Add(this);
			else Engine.RootAdded(gameObject);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.ParentChanged(gameObject, before);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public int childCount { get { return children.Count; } }

		public void DetachChildren()
		{
			foreach (Transform c in Children()) c.SetParent(null);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public IEnumerator GetEnumerator()
		{
			return Children().GetEnumerator();
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				// This stub combines scales as a plain per-axis product of local scales, and
				// position below uses the same product. Unity also folds parent rotations into
				// lossyScale and world positions, so the two differ when a rotated parent has
				// non-uniform scale.
				Vector3 s = _localScale;
				for (Transform p = parentInternal; p != null; p = p.parentInternal)
					s = Vector3.Scale(s, p._localScale);
				return s;
			}
		}

		public Vector3 position
		{
			get
			{
				if (parentInternal == null) return _localPosition;
				return parentInternal.position + parentInternal.rotation * Vector3.Scale(parentInternal.lossyScale, _localPosition);
			}
			set
			{
				if (parentInternal == null) { _localPosition = value; return; }
				Vector3 d = Quaternion.Inverse(parentInternal.rotation) * (value - parentInternal.position);
				Vector3 s = parentInternal.lossyScale;
				_localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		public Quaternion rotation
		{
			get { return parentInternal == null ? _localRotation : parentInternal.rotation * _localRotation; }
			set { _localRotation = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value; }
		}

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			_localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}
}
