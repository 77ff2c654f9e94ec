/*
 * Routes clicks from a list of NGUI buttons to one receiver, tagging each click with that button's
 * _id. Start hands each listed button a reference to the list. Each button then aims its inherited
 * UIButtonMessage at its own OnBtnMsg, which forwards the id to the list's _target and
 * _functionName. When no target is set, it sends "OnBtnMsg" to the list's own GameObject instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace NguiExtend
{
[Serializable]
public class NguiExButtonListObject : UIButtonMessage
{
	public int _id;

	private NguiExButtonList button_list_component_;

	public void Init(NguiExButtonList comp)
	{	
		button_list_component_ = comp;
		// The inherited message is pointed back at this object so OnBtnMsg can attach the id
		// before forwarding.
		target = this.gameObject;
		functionName = "OnBtnMsg";
	}
	
	void OnBtnMsg()
	{
		if(button_list_component_ != null)
		{
			if(button_list_component_._target == null)
			{
				button_list_component_.gameObject.SendMessage("OnBtnMsg", _id);
			}
			else
			{
				button_list_component_._target.SendMessage(button_list_component_._functionName, _id);
			}
		}
	}
}

public class NguiExButtonList : MonoBehaviour 
{
	[Serializable]
	public class Button
	{
		public NguiExButtonListObject btn_;
	}

	public GameObject _target;
	public string _functionName = "OnButtonMessage";
	public List<Button> _buttonList = new List<Button>();

	void Start()
	{
		// Entries with an empty btn_ slot are skipped and never forward clicks.
		foreach(Button b in _buttonList)
		{
			if(b.btn_ != null)
				b.btn_.Init(this);
		}
	}

	/// <summary>
	/// Redirects clicks at runtime. Buttons read _target and _functionName on every click, so the
	/// change takes effect immediately.
	/// </summary>
	public void InitBtnMsgTarget(GameObject target, string callback_function)
	{
		_target = target;
		_functionName = callback_function;
	}

	void OnButtonMessage(int id)
	{
		Debug.Log ("object Clicked:" + id);
	}
}
}
