// Stand-in for NGUI's UIToggledObjects: the objects shown while the UIToggle on its object is on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();

	internal void Toggle(bool value)
	{
		foreach (GameObject go in activate)
		{
			go.SetActive(value);
		}
	}
}
