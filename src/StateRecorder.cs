using UnityEngine;

public class StateRecorder : MonoBehaviour {

	static StateRecorder kept;

	// Use this for initialization
	void Start () {
		// Kept across scene loads so the R key works in every scene; the copy that a reload of
		// this object's scene makes removes itself, and the kept one stays.
		if(kept != null) {
			Destroy(this);
			return;
		}
		kept = this;
		DontDestroyOnLoad(transform.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.R)) {
			// Reloads the current scene.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
