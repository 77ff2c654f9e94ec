/*
 * Holds one ad entry parsed from a '&'-separated record of name, app key, icon file, introduction
 * and reward; fewer than five fields throw.
 */
using System;
using UnityEngine;

public class adItem
{
	public string Name;
	public string AppKey;
	public string IconName;
	public string Introduce;
	public string a_Detail;
	public int a_Reward;
	public Texture2D Texture;
	public adItem(string data)
	{
		string[] Items = data.Split('&');
		this.Name = Items[0];
		this.AppKey = Items[1];
		this.IconName = Items[2];
		this.Introduce = Items[3];
		this.a_Reward = Int32.Parse(Items[4]);
	}
}
