/*
 * Hide deactivates this GameObject; Start and Update are empty.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		
	}
	
	public void Hide(){
		gameObject.SetActive (false);
	}
}
