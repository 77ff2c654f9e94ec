using UnityEngine;

/// <summary>
/// One kept instance of T, made on first use when the scene has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				instance = go.AddComponent<T>();
				DontDestroyOnLoad(go);
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		if (instance == null) {
			instance = this as T;
			DontDestroyOnLoad(gameObject);
		}
	}
}
