/*
 * Opens and closes an animated option menu. `pressOption` flips `clicked`, plays the background
 * and icon tweens, and sets the animator's "openMenu" or "closeMenu" bool. `changeOptionSprite`
 * finishes the change based on `clicked`: when open it shows the back icon, and when closed it
 * clears both bools. `setButtonState` syncs the sound and music buttons with `CSData.settingInfo`
 * when the menu opens.
 */
using UnityEngine;

public class OptionController : MonoBehaviour {

	private bool clicked = false;

	public Transform background;
	public Transform ico;
	public Animator menu;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void pressOption()
	{
        CSData.playSound("snd_click", 1);
		Log.Write ("[click]OptionButton" + "\nclickedState:" + clicked);

		if(!clicked)
		{
			clicked = true;
			// The background scale tween plays forward for both open and close; only the icon
			// rotation reverses.
			background.GetComponent<TweenScale> ().enabled = true;
			background.GetComponent<TweenScale> ().PlayForward ();
			ico.GetComponent<TweenRotation> ().enabled = true;
			ico.GetComponent<TweenRotation> ().PlayForward ();
			menu.enabled = true;
			menu.SetBool ("openMenu", true);
			setButtonState();
		}
		else
		{
			clicked = false;
			// On close the option icon returns at once. On open, the back icon is set only later,
			// in `changeOptionSprite`.
			ico.GetComponent<UISprite>().spriteName = "button_option";
			background.GetComponent<TweenScale> ().enabled = true;
			background.GetComponent<TweenScale> ().PlayForward ();
			ico.GetComponent<TweenRotation> ().enabled = true;
			ico.GetComponent<TweenRotation> ().PlayReverse ();
			// "openMenu" stays true here until `changeOptionSprite` clears both bools.
			menu.SetBool ("closeMenu", true);
		}
	}

	void changeOptionSprite()
	{
		if(clicked)
		{
			// The rotation is reset before the sprite swap so the back icon is shown upright.
			ico.localRotation = Quaternion.identity;
			ico.GetComponent<UISprite>().spriteName = "button_back";
		}
		else
		{
			// Clearing both bools after closing leaves the animator ready for the next "openMenu".
			menu.SetBool ("closeMenu", false);
			menu.SetBool ("openMenu", false);
		}
	}

	void setButtonState()
	{
        // Each setting maps to a sprite pair: off gives "button_cf" with an "_off" icon, on gives
        // "button_c" with an "_on" icon. The objects are looked up by name on every call.
        if(!CSData.settingInfo.Sound)
        {
            GameObject.Find("Buttons").transform.FindChild("Sound/background").GetComponent<UISprite>().spriteName = "button_cf";
            GameObject.Find("Buttons").transform.FindChild("Sound/background/ico").GetComponent<UISprite>().spriteName = "button_fx_off";
        }
        else
        {
            GameObject.Find("Buttons").transform.FindChild("Sound/background").GetComponent<UISprite>().spriteName = "button_c";
            GameObject.Find("Buttons").transform.FindChild("Sound/background/ico").GetComponent<UISprite>().spriteName = "button_fx_on";
        }

        if(!CSData.settingInfo.BGM)
        {
            GameObject.Find("Buttons").transform.FindChild("Music/background").GetComponent<UISprite>().spriteName = "button_cf";
            GameObject.Find("Buttons").transform.FindChild("Music/background/ico").GetComponent<UISprite>().spriteName = "button_bgm_off";
        }
        else
        {
            GameObject.Find("Buttons").transform.FindChild("Music/background").GetComponent<UISprite>().spriteName = "button_c";
            GameObject.Find("Buttons").transform.FindChild("Music/background/ico").GetComponent<UISprite>().spriteName = "button_bgm_on";
        }
    }
}
