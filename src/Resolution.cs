using UnityEngine;

public class Resolution : MonoBehaviour {

	// Use this for initialization
	void Awake () {
			// Forces 1280x800 fullscreen in Awake, before any Start runs.
			Screen.SetResolution(1280, 800, true);
	}

}
