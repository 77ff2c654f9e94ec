/*
 * setItem sends a setItem message to the object named LevelManager.
 */
using UnityEngine;

public class respawnController : MonoBehaviour {

	void setItem () {
		GameObject.Find ("LevelManager").SendMessage("setItem");
	}
}
