/*
 * Catches the player on trigger: snaps them to the bottle, disables its own collider so it fires
 * once, sets jump-flying and starts the fade.
 */
using UnityEngine;

public class csGourBottle : MonoBehaviour {
	
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if(other.tag == "Player") {
			
			other.transform.position = this.transform.position;
			gameObject.GetComponent<Collider2D>().enabled = false;
			other.GetComponent<PlayerMovement>().isJumpFlying = true;
			gameObject.GetComponent<FadeObjectController>().isFade = true;
			
		}
	}
}
