// Stand-in for NGUI's UIToggle: a check box or tab whose value is its checked state. Turned on
// (set or tapped), it turns the other enabled toggles of its group off; the UIToggledObjects on
// its object follow its value.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public int group;
	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			mIsActive = value;
			if (value && group != 0)
			{
				foreach (UIToggle t in list.ToArray())
				{
					if (t != this && t.group == group && t.mIsActive)
					{
						t.value = false;
					}
				}
			}
			UIToggledObjects objects = GetComponent<UIToggledObjects>();
			if (objects != null)
			{
				objects.Toggle(value);
			}
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	// A tap turns a toggle of a group on; one without a group flips.
	void OnClick()
	{
		value = group != 0 || !mIsActive;
	}
}
