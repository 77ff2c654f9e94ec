// Stand-in for NGUI's UISprite: a widget showing the named sprite of an atlas, filled to fillAmount.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}
