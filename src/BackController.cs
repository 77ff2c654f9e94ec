/*
 * Shifts seven parallax layers sideways by the device's tilt and, on start, shows the stage, its
 * controls and the title's Level child. Layer 6 bounds the motion: at x = ±3 with tilt still
 * pushing outward, it is pinned to the limit and no layer moves that frame.
 */
using UnityEngine;

public class BackController : MonoBehaviour {

	public GameObject _block;
	public GameObject _stage;
	public GameObject _controls;
	public GameObject _stageTitle;
	GameObject go;

	public float[] moveSpeed = new float[7];

	public Transform[] layer = new Transform[7];
	Vector3 move = Vector3.zero;

	// Use this for initialization
	void Start () {
		OnShowStage ();
	}

	// Update is called once per frame
	void Update () {
		move.x = Input.acceleration.x;
		move.y = 0;
		move.z = 0;
		if (move.sqrMagnitude > 1f) {
						move.Normalize();
				} 

		// Tilt beyond ±0.05 becomes a fixed 0.05 step, so layer i moves 0.05 × deltaTime ×
		// moveSpeed[i]; smaller tilt is used as read.
		if (Input.acceleration.x > 0.05f) {
			move = new Vector3(0.05f,0f,0f);		
		}
		
		if (Input.acceleration.x < -0.05f) {
			move = new Vector3(-0.05f,0f,0f);		
		}

		if (layer [6].localPosition.x <= -3 && move.x < 0) {
			layer [6].localPosition = new Vector3 (-3, layer [6].localPosition.y, layer [6].localPosition.z);
				} 
		else if (layer [6].localPosition.x >= 3 && move.x > 0) {
			layer [6].localPosition = new Vector3 (3, layer [6].localPosition.y, layer [6].localPosition.z);
				} 
		else {
			for (int i = 0; i < 7; i++) {
				layer [i].Translate (move * Time.deltaTime * moveSpeed [i]);
			}
		}
	}

	public void OnShowStage(){
		_stageTitle.transform.FindChild ("Level").gameObject.SetActive(true);
		_stage.SetActive (true);
		_controls.SetActive (true);
	}
}
