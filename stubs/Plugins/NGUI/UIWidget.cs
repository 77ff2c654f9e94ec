// Stand-in for NGUI's UIWidget: the base of the drawn UI elements, holding their tint colour and alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}
