/*
 * Plays the player's death as a ghost animation and then sends setDieByTrap to the object tagged
 * Player. showGhost swaps the player's own Sprite child for ghost_spr and grows it from zero,
 * after which Update floats and fades it through isFade before reporting the death. showGhost2
 * instead hides the player sprite, animates a separate Ghost object under the UI panel and reports
 * the death on a timer. Both first strip the jump and physics components and disable movement, so
 * the player stops acting during the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;



public class GhostController : MonoBehaviour {


	public bool isFade = false;
	public Sprite ghost_spr;
	public SpriteRenderer _sr;

	public GameObject ghost;

	/// <summary>
	/// The ghost object used by showGhost2; a new one is instantiated only when no object named
	/// Ghost is found.
	/// </summary>
	private GameObject go;

	private float TempAlpha = 1f;
	public float alphaSpeed = 1.5f;
	public float moveSpeed = 1f;
	public float distance = 1f;



	// Use this for initialization
	void Start () {

	}



	void showGhost()
	{
		StartCoroutine (_showGhost());
	}

	IEnumerator _showGhost()
	{
		transform.FindChild ("Sprite").localScale = Vector3.zero;
		transform.FindChild ("Sprite").GetComponent<SpriteRenderer> ().sprite = ghost_spr;
		Destroy(transform.GetComponent<Jump2D> ());
		Destroy(transform.GetComponent<JumpPlat2D> ());
		Destroy(transform.GetComponent<Rigidbody2D> ());
		transform.GetComponent<PlayerMovement> ().enabled = false;
		transform.GetComponent<PlayerJump> ().enabled = false;
		Destroy (transform.FindChild ("Shadow").gameObject);
		yield return new WaitForSeconds (0.1f);

		if(gameObject.GetComponent<PlayerMovement>().dead == true)
		{
			CSData.playSound ("snd_die",1.0f);
			CSData.playSound ("snd_die2",1.0f);
		}

     
		// Relative tween: the Prop value (1,1,1) is added to the zero scale set above, so the
		// sprite grows to scale 1 in 0.5 s, and its step completion starts the fade.
		HOTween.To(transform.FindChild ("Sprite"),0.5f,new TweenParms().Prop("localScale",
			new Vector3(1f, 1f, 1f),true).OnStepComplete(DieStepComplete));

	}


	void DieStepComplete()
	{
		isFade = true;
	}

	IEnumerator _DieStepComplete()
	{
		yield return new WaitForSeconds (0f);
		// Sent once: Update clears isFade when it starts this.
		GameObject.FindWithTag ("Player").gameObject.SendMessage ("setDieByTrap");
	}

	void showGhost2()
	{
		StartCoroutine (_showGhost2());
	}

	IEnumerator _showGhost2()
	{
		if (!GameObject.Find ("Ghost")) {
			go = Instantiate (ghost);
			go.transform.SetParent (GameObject.Find ("UI Root/Panel").transform);
			go.name = "Ghost";
		}
		go.transform.localPosition = new Vector3 (0f, -300f, 0);
		go.transform.localScale = Vector3.zero;
		transform.FindChild ("Sprite").gameObject.SetActive (false);
		Destroy(transform.GetComponent<Jump2D> ());
		Destroy(transform.GetComponent<JumpPlat2D> ());
		Destroy(transform.GetComponent<Rigidbody2D> ());
		transform.GetComponent<PlayerMovement> ().enabled = false;
		transform.GetComponent<PlayerJump> ().enabled = false;

		yield return new WaitForSeconds (0.1f);

		if(gameObject.GetComponent<PlayerMovement>().dead == true)
		{
			CSData.playSound ("snd_die",1.0f);
			CSData.playSound ("snd_die2",1.0f);
		}

		// Absolute tween over 2 s to 1.5 scale; SetFade runs at the same time, so the fade
		// overlaps the growth. The fade may destroy the ghost before the tween ends, so the
		// death is reported after the tween's 2 s here, not by the tween.
		HOTween.To (go.transform, 2f, new TweenParms ().Prop ("localScale", new Vector3 (1.5f, 1.5f, 1.5f), false)
			.Prop ("position", new Vector3 (0f, 0.2f, 0), false));
		// DieStepComplete2 waits a further 0.2 s, so setDieByTrap arrives about 2.2 s after the
		// tween starts.
		Invoke ("DieStepComplete2", 2f);
		go.SendMessage ("SetFade");

	}


	void DieStepComplete2()
	{
		StartCoroutine (_DieStepComplete2());
	}

	IEnumerator _DieStepComplete2()
	{
		yield return new WaitForSeconds (0.2f);
		GameObject.FindWithTag ("Player").gameObject.SendMessage ("setDieByTrap");
	}




	// Update is called once per frame
	void Update () {

		if (isFade == false) {
			return;
		}

		if (TempAlpha > 0) {
			// Rises moveSpeed * distance units per second; with alphaSpeed 1.5, alpha goes from 1
			// to 0 in about 0.67 s.
			transform.Translate (0.0f, Time.deltaTime * moveSpeed * distance, 0f);
			TempAlpha-= Time.deltaTime * alphaSpeed;
			_sr.color = new Color (255, 255, 255, TempAlpha);
		} else {
			isFade = false;
			StartCoroutine (_DieStepComplete());
		}

	}

}
