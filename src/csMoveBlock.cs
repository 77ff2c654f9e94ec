/*
 * Drives the block horizontally at speed in the sign of dir, and on changeDirection also flips
 * every object tagged BlockSP.
 */
using UnityEngine;

public class csMoveBlock : MonoBehaviour {

	public float speed = 1;
	public int  dir = 1; 

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		// dir 0 leaves the velocity untouched, so the zero set in changeDirection lasts only while
		// dir is 0.
		if (dir < 0) {
						GetComponent<Rigidbody2D> ().velocity = new Vector2 (-1f * speed, 0);
				} else if (dir > 0) {
						GetComponent<Rigidbody2D> ().velocity = new Vector2 (1f * speed, 0);
				}
	}
	
	void changeDirection(int direction){
		dir = direction;
		GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
		GameObject[] springs = GameObject.FindGameObjectsWithTag("BlockSP");
		foreach(GameObject spring in springs){
			spring.SendMessage("changeDirection");
		}
	}
}
