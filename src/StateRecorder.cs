using UnityEngine;

public class StateRecorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Kept across scene loads so the R key works in every scene.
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
