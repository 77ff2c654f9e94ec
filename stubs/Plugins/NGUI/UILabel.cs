// Stand-in for NGUI's UILabel: a text widget with its text and outline/shadow colour.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
}
