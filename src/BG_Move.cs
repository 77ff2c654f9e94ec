using UnityEngine;

public class BG_Move : MonoBehaviour {
	public float attachPositionY;

	public float speed = -0.1f;
	public float removePosition = -1280;
	public float attachPosition = 1280;

	// Use this for initialization
	void Start () {
	
}
	
	// Update is called once per frame
	void Update () {
		// Negative speed scrolls left; once past removePosition the strip jumps to attachPosition,
		// so strips wrap around.
		transform.Translate(speed *Time.deltaTime,0, 0);
		if (transform.localPosition.x < removePosition) {
						transform.localPosition = new Vector3 (attachPosition, attachPositionY, 0);
				}
	}
}
