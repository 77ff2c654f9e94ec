/*
 * Gives a list of NGUI toggles a shared click handler that reports which toggle was pressed by its
 * _id. Start passes each listed toggle a reference to the list. Each toggle then redirects its
 * inherited UIButtonMessage to its own OnBtnMsg, which forwards the id to the list's _target and
 * _functionName. Without a target, it sends "OnBtnMsg" to the list's GameObject instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace NguiExtend
{
[Serializable]
public class NguiExToggleListObject : UIButtonMessage
{
	public int _id;

	private NguiExToggleList button_list_component_;

	public void Init(NguiExToggleList comp)
	{	
		button_list_component_ = comp;
		// Self-targeting lets OnBtnMsg run first and add the id to the forwarded message.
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
				// _functionName is read at click time, so a later InitBtnMsgTarget call changes
				// the receiver immediately.
				button_list_component_._target.SendMessage(button_list_component_._functionName, _id);
			}
		}
	}
}

public class NguiExToggleList : MonoBehaviour 
{
	[Serializable]
	public class Toggle
	{
		public NguiExToggleListObject btn_;
	}
	
	public GameObject _target;
	public string _functionName = "OnButtonMessage";
	public List<Toggle> _toggleList = new List<Toggle>();
	
	void Start()
	{
		// Toggles left empty in the list are ignored.
		foreach(Toggle b in _toggleList)
		{
			if(b.btn_ != null)
				b.btn_.Init(this);
		}
	}
	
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
