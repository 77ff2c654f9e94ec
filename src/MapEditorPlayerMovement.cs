/*
 * Moves a 2D player body in each physics step, in one of three modes: a forced upward launch
 * (isSPBing), a level horizontal flight (isFlying), or normal steering from the touch position or
 * the Horizontal axis. Coroutines started by the touchBlockLJ/touchBlockRJ messages set the flight
 * mode, and initMovement or initSPBMovement clear it when a circle probe touches the ground mask.
 * Trigger contacts collect coins and items into CSData.eatenItem. That list is later scanned for
 * names containing "BloodA" to choose which CZ sprite to show. A DoubleJump pickup arms a
 * coroutine that waits for a double tap or Space. Deaths raise dead and send showGhost, and
 * setDieByTrap then spends a heart and either rebuilds the stage or opens a popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class MapEditorPlayerMovement : MonoBehaviour {

	/// <summary>
	/// Holds the result of Physics2D.OverlapCircle against the ground mask, which is null when
	/// nothing overlaps, so it also serves as a hit test.
	/// </summary>
	public Collider2D righted;
	public Transform rightcheck;
	public bool lefted;
	public Transform leftcheck;
	public bool lGrounded;
	public Transform lGroundcheck;
	public bool rGrounded;
	public Transform rGroundcheck;
	public bool grounded;
	public Transform groundcheck;
	public Collider2D up;
	public Transform upcheck;
	public LayerMask ground;
	/// <summary>
	/// FixedUpdate multiplies h by moveSpeed and offset_move to get the x velocity.
	/// </summary>
	float velY;
	float h;
	public bool dirRight;
	/// <summary>
	/// Set in Awake to half the screen width in pixels, so a touch x minus this value is a signed
	/// offset from the screen centre.
	/// </summary>
	private float _halfWidth;
	public bool facingRight;
	public float moveSpeed = 2.5f;
	public float rightRadius = .025f;
	public float leftRadius = .025f;
	public float groundRadiusL = .025f;
	public float groundRadiusR = .025f;
	public float groundRadius = .025f;
	public float upRadius = 0.025f;
	public bool dead;
	public bool nextlevel;
	public bool isSPBing;
	public bool isFlying;
	public bool isJumpFlying;
	public bool isJumped;
	public bool isJump2;
	public bool isBroken;
	public bool isDoubleJump;
	public bool jump;
	public bool isStopInput;
	float _deltaPosX;
	/// <summary>
	/// Set to 30 under touch input and 1 under the keyboard axis. It scales h into velocity.
	/// offset_moveY is reset to 0 at every normal-mode step.
	/// </summary>
	float offset_move;
	float offset_moveY;
	/// <summary>
	/// Holds the local position at which the player entered a ButtonZone. Update measures movement
	/// away from it.
	/// </summary>
	public Vector3 orgPosition = Vector3.zero;
	bool isBloodA;
	public bool IsButtonZone;

	public Sprite[] CZ;

	public void Awake()
	{
		this._halfWidth = Screen.width * 0.5f;
		// Flip toggles facingRight and mirrors the scale, so a body with dirRight false starts
		// mirrored from its placed orientation.
		if (!this.dirRight)
		{
			this.Flip();
		}
		this.h = 0f;
	}

	// Update is called once per frame
	private void Update () {

		if (IsButtonZone) {
			// Leaving more than 1 unit to either side of the entry x shows the button again.
			// Clearing the flag makes this run once per entry.
			if (orgPosition.x + 1f < transform.localPosition.x || orgPosition.x - 1f > transform.localPosition.x) {
				IsButtonZone = false;
				GameObject.Find("HotweenManager").SendMessage("ShowButton");
			}
		}
	}

	void FixedUpdate()
	{
		// The body flips only when the sign of h disagrees with its facing, so h of 0 keeps the
		// current facing. InputDelay suppresses only this flip.
		if (!isStopInput)
		{
			if(h > 0 && !facingRight)
			{
				Flip();
			}
			else if(h < 0 && facingRight)
			{
				Flip();
			}
		}
		
		// The up probe ends the launch only when it hits ground while the body is not rising. The
		// 14 upward velocity is assigned after that check, so it applies on the exiting step too.
		if (isSPBing)
		{
			up = Physics2D.OverlapCircle(upcheck.position, upRadius, ground);
			velY = GetComponent<Rigidbody2D>().velocity.y;
			if((up && (velY <= 0)))
			{
				initSPBMovement(up);
			}
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 14f);
		}
		else if(isFlying)
		{
			// Any touch or axis input ends flight with no collider, so initMovement takes its
			// ground-probe or lift branch.
			if(Input.touchCount > 0 || Input.GetAxis("Horizontal") != 0)
			{
				initMovement(null);
			}
			else
			{
				righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);
				velY = GetComponent<Rigidbody2D>().velocity.y;
				// A right-probe hit while not rising lands the flight. Otherwise the body moves at
				// a constant 7 units per second in its facing direction with no vertical speed.
				if((righted && (velY <= 0)))
				{
					initMovement(righted);
				}
				else
				{
					if(facingRight)
					{
						GetComponent<Rigidbody2D>().velocity = new Vector2(7f, 0);
					}
					else
					{
						GetComponent<Rigidbody2D>().velocity = new Vector2(-7f, 0);
					}
				}
			}
		}
		else
		{
			offset_moveY = 0;
			if(Input.touchCount > 0)
			{
				offset_move = 30;
				
				// Example: on a 1080-pixel-wide screen a touch at x 800 gives 800 − 540 = 260.
				// With localPosition.x at 2 the difference is 258 > 0, so the rightward branch
				// runs.
				_deltaPosX = Input.GetTouch(0).position.x - _halfWidth;

				// In this mode h accumulates by 0.05·deltaTime per step up to ±1.4. Inside
				// FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 each step adds 0.001.
				// At the cap the x velocity is zeroed for that step.
				if (isJump2)
				{
					moveSpeed = 3f;
					if (_deltaPosX - transform.localPosition.x > 0)
					{
						if(h >= 1.4f)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
							h = 1.4f;
						}
						else
						{
							h += (0.05f ) * Time.deltaTime;
						}
					}
					else if (_deltaPosX - transform.localPosition.x < 0)
					{
						if (h <= -1.4f)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
							h = -1.4f;
						}
						else
						{
							h -= (0.05f ) * Time.deltaTime;
						}
					}
					else
					{
						moveSpeed = 0;
						if (h > 0)
							h -= Time.deltaTime;
						else if (h < 0)
							h += Time.deltaTime;
						else
							h = 0;
					}
				}
				else
				{
					// Falling faster than 6 units per second lowers moveSpeed from 70 to 50.
					if (GetComponent<Rigidbody2D>().velocity.y < -6f)
					{
						moveSpeed = 50;
					}
					else
					{
						moveSpeed = 70;
					}

					if (_deltaPosX - transform.localPosition.x > 0)
					{
						if(h >= 3f)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
							h = 3f;
						}
						else
						{
							// h is assigned here, not accumulated. With a 0.02 step, h is 0.001,
							// giving an x velocity of 0.001·70·30 = 2.1, or 1.5 with moveSpeed 50.
							h = (0.05f ) * Time.deltaTime;
						}
					}
					else if (_deltaPosX - transform.localPosition.x < 0)
					{
						if (h <= -3f)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
							h = -3f;
						}
						else
						{
							h = -(0.05f ) * Time.deltaTime;
						}
					}
					else
					{
						// Only an exact zero difference lands here. moveSpeed becomes 0 and h
						// decays toward 0 by deltaTime.
						moveSpeed = 0;
						if (h > 0)
							h -= Time.deltaTime;
						else if (h < 0)
							h += Time.deltaTime;
						else
							h = 0;
					}
				}
			}
			else
			{
				// The axis returns −1 to 1. moveSpeed keeps whatever value the touch branches last
				// left in it.
				h = Input.GetAxis("Horizontal");
				offset_move = 1;
			}
			
			
			
			// The probes are refreshed every normal step and stored in public fields for other
			// components to read.
			righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);
			lefted = (Physics2D.OverlapCircle(leftcheck.position, leftRadius, ground));
			up = Physics2D.OverlapCircle(upcheck.position, upRadius, ground);
			grounded = Physics2D.OverlapCircle(groundcheck.position, groundRadius, ground);
			velY = GetComponent<Rigidbody2D>().velocity.y;
			// Each step in this mode turns the body to face left and rotates the Sprite child a
			// further −90 degrees. Gravity is switched off and the x velocity still follows input.
			// Once the y velocity reaches 0 or below, the body switches to flight.
			if(isJumpFlying)
			{
				if(facingRight)
				{
					Flip();
				}
				transform.FindChild("Sprite").Rotate(0, 0, -90);
				GetComponent<Rigidbody2D>().gravityScale = 0;
				GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed * offset_move, GetComponent<Rigidbody2D>().velocity.y);
				if (GetComponent<Rigidbody2D>().velocity.y <= 0)
				{
					isJumpFlying = false;
					isFlying = true;
				}
			}
			else
			{
				righted = Physics2D.OverlapCircle(rightcheck.position, rightRadius, ground);
				// A right-side BlockT contact kills the player. The dead guard sends showGhost
				// only once.
				if(righted != null)
				{
					if(righted.tag.Equals("BlockT"))
					{
						if(!dead)
						{
							dead = true;
							gameObject.SendMessage("showGhost");
						}
					}
					else if (!isDoubleJump)
					{
						GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed * offset_move, GetComponent<Rigidbody2D>().velocity.y + offset_moveY);
					}
				}
				else if (!isDoubleJump)
				{
					GetComponent<Rigidbody2D>().velocity = new Vector2(h * moveSpeed * offset_move, GetComponent<Rigidbody2D>().velocity.y + offset_moveY);
				}
			}
		}
	}

	/// <summary>
	/// Polls once per frame until x passes the target in the current facing direction. It then
	/// clears isDoubleJump so normal steering resumes.
	/// </summary>
	private IEnumerator isReachedTargetPointX(float targetPositionX)
	{
		while (true)
		{
			if (facingRight)
			{
				if (this.transform.localPosition.x >= targetPositionX)
				{
					this.isDoubleJump = false;
					break;
				}
				else
				{
					yield return null;
				}
			}
			else if (this.transform.localPosition.x <= targetPositionX)
			{
				this.isDoubleJump = false;
				break;
			}
			else
			{
				yield return null;
			}
		}
		yield return true;
	}

	void initMovement(Collider2D Collision)
	{
		isFlying = false;                                             
		// Gravity is restored here because the flight coroutines set it to 0.
		GetComponent<Rigidbody2D>().gravityScale = 1;

		// Re-enables the block colliders that _touchBlockLJ/_touchBlockRJ disabled on entry, so
		// those blocks can be used again.
		if (GameObject.FindGameObjectsWithTag ("BlockLJ").Length > 0) {
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("BlockLJ");
			foreach (GameObject block in blocks) {
				block.GetComponent<Collider2D> ().enabled = true;
			}
		}

		if (GameObject.FindGameObjectsWithTag ("BlockRJ").Length > 0) {
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("BlockRJ");
			foreach (GameObject block in blocks) {
				block.GetComponent<Collider2D> ().enabled = true;
			}
		}

		// isBloodA is only ever set true in this method. Only runDoubleTouchProcess clears it.
		if (CSData.eatenItem.Count > 0)
		{
			for (int i = 0; i < CSData.eatenItem.Count; ++i)
			{
				if (CSData.eatenItem[i].Contains("BloodA"))
				{
					isBloodA = true;
					break;
				}
			}
		}

		if (this.isBloodA) {
			transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[2];
		} else {
			transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[0];
		}

		// With a landing collider, BlockT kills the player, while any other collider triggers
		// normalJump2 only when nextlevel is 100. With no collider, ground under the body lifts it
		// 0.5 and jumps. Otherwise it lifts 0.03, and it jumps on levels 74 or 100, or when
		// setJump armed jump, which is consumed here.
		if(Collision != null)
		{
			if(Collision.tag.Equals("BlockT"))
			{
				if(!dead) 
				{
					dead = true;
					gameObject.SendMessage("showGhost");
				}
			}
			else
			{
				this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
				if(CSData.nextlevel == 100)
				{
					gameObject.SendMessage("normalJump2");
				}
			}
		}
		else if (Physics2D.OverlapCircle(groundcheck.position, groundRadius, ground))
		{
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.5f, this.transform.position.z);
			gameObject.SendMessage("normalJump2");
		}
		else
		{
			this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.03f, this.transform.position.z);
			if((CSData.nextlevel == 74) || (CSData.nextlevel == 100))
			{
				gameObject.SendMessage("normalJump2");
			}
			if(jump)
			{
				gameObject.SendMessage("normalJump2");
				jump = false;
			}
		}
	}

	void setJump()
	{
		jump = true;
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time. With overlapping calls, the first coroutine to finish
	/// clears the flag.
	/// </summary>
	void InputDelay(float delay)
	{
		isStopInput = true;
		StartCoroutine(_InputDelay(delay));
	}
	
	IEnumerator _InputDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		isStopInput = false;
	}
	

	/// <summary>
	/// Ends the launch and restores gravity. It re-enables every BlockSPB collider and only
	/// resolves a BlockT death, with no sprite or jump handling.
	/// </summary>
	void initSPBMovement(Collider2D Collision)
	{
		isSPBing = false;
		GetComponent<Rigidbody2D>().gravityScale = 1;

		if (GameObject.FindGameObjectsWithTag ("BlockSPB").Length > 0) {
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("BlockSPB");
			foreach (GameObject block in blocks) {
				block.GetComponent<Collider2D> ().enabled = true;
			}
		}

		if(Collision != null)
		{
			if(Collision.tag.Equals("BlockT"))
			{
				if(!dead) 
				{
					dead = true;
					gameObject.SendMessage("showGhost");
				}
			}
			else
			{
				this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
			}
		}
	}
	
	void setHValue()
	{
		this.h = 0;
	}
	
	void Flip()
	{
		// facingRight and the sign of localScale.x stay paired as long as the scale is mirrored
		// only here. The touch coroutines restore the saved scale, which keeps that pairing.
		facingRight = !facingRight;
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		
		switch (other.tag)
		{
		case "ButtonZone":
			// Only the first entry records the position and hides the button, and Update undoes
			// both.
			if (!IsButtonZone) {
				IsButtonZone = true;
				GameObject.Find ("HotweenManager").SendMessage ("HideButton");
				orgPosition = transform.localPosition;
			}
			break;
		case "DoubleJump":
			// The item fades and its trigger is disabled so it fires once. Each pickup starts
			// another polling coroutine.
			other.gameObject.GetComponent<FadeObjectController>().isFade = true;
			other.GetComponent<Collider2D>().enabled = false;
			CSData.eatenItem.Add(other.name);

			this.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[2];
			
			StartCoroutine(this.checkDoubleTouchInput());
			break;
		case "Coin":
			other.gameObject.GetComponent<FadeObjectController>().isFade = true;
			other.GetComponent<Collider2D>().enabled = false;
			// The 10-coin reward is only granted in NORMAL mode, but coinCountOnStage counts in
			// every mode.
			if (CSData.gameMode == GameMode.NORMAL)
			{
				CSData.obtainedCoin += 10;
			}
			CSData.coinCountOnStage++;
			CSData.playSound("snd_getCoin",1);
			CSData.eatenItem.Add(other.name);
			break;
		case "nextlevel":
			other.GetComponent<Collider2D>().enabled = false;
			break;
		case "Border":
			// The dead guard makes a Border contact hide the Exit button and send showGhost2 only
			// once.
			if (!dead)
			{
				dead = true;
				GameObject.Find("Buttons/Exit").SetActive(false);
				gameObject.SendMessage("showGhost2");
			}
			break;
		}
	}
	
	private IEnumerator runDoubleTouchProcess()
	{
		// Setting isDoubleJump first stops FixedUpdate from overwriting the x velocity before the
		// dash force acts.
		this.isDoubleJump = true;

		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
		{
			if (base.GetComponent<Rigidbody2D>() != null)
			{
				base.GetComponent<Rigidbody2D>().velocity = new Vector2(base.GetComponent<Rigidbody2D>().velocity.x, 3f);
			}
		}
		else if (base.GetComponent<Rigidbody2D>() != null)
		{
			base.GetComponent<Rigidbody2D>().velocity = new Vector2(base.GetComponent<Rigidbody2D>().velocity.x, 0.1f);
		}
		base.GetComponent<Rigidbody2D>().AddForce(new Vector2(!this.facingRight ? -320 : 320, 0f));
		// Removes only the first "BloodA" entry and destroys the scene object with that name. The
		// sprite then returns to CZ[0].
		if (CSData.eatenItem.Count > 0)
		{
			int i = 0;
			while (i < CSData.eatenItem.Count)
			{
				if (CSData.eatenItem[i].Contains("BloodA"))
				{
					Destroy(GameObject.Find(CSData.eatenItem[i]));
					CSData.eatenItem.RemoveAt(i);
					this.isBloodA = false;
					break;
				}
				else
				{
					i++;
				}
			}
		}
		base.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = this.CZ[0];
		// The target lies 0.75·6 = 4.5 units from the jump start in the facing direction. For
		// example, a start x of 2 facing right gives 6.5.
		base.StartCoroutine(this.isReachedTargetPointX(base.GetComponent<PlayerJump>().startJumpPositionX + ((!this.facingRight ? -1 : 1) * 0.75f * 6)));
		Log.Write("tap2 break");
		yield return true;
	}
	
	private IEnumerator checkDoubleTouchInput()
	{
		while (true)
		{
			// On Android and iOS the first touch must report a tapCount of 2 or more. Other
			// platforms accept Space. The dash launches once, then polling stops.
			if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
			{
				if ((Input.touchCount > 0) && (Input.touches[0].tapCount >= 2))
				{
					base.StartCoroutine(this.runDoubleTouchProcess());
					break;
				}
			}
			else if (Input.GetKey(KeyCode.Space))
			{
				base.StartCoroutine(this.runDoubleTouchProcess());
				break;
			}
			yield return null;
		}
		yield return true;
	}

	void touchBlockLJ(Collider2D other)
	{
		StartCoroutine(_touchBlockLJ(other));
	}
	
	IEnumerator _touchBlockLJ(Collider2D other)
	{
		Vector3 OrgScale = transform.localScale;
		// The player is hidden by zero scale for 0.3 seconds with h cleared. The block's collider
		// is disabled until initMovement re-enables it.
		transform.localScale = Vector3.zero;
		
		h = 0;
		other.GetComponent<Collider2D>().enabled = false;
		
		yield return new WaitForSeconds(0.3f);
		transform.localScale = OrgScale;
		// The player reappears just left of and above the block, facing left, so flight moves it
		// at −7.
		transform.position = other.transform.position + new Vector3(-0.1f, 0.1f, 0);
		if(facingRight)
		{
			Flip();
		}
		
		int i = 0;
		while (i < CSData.eatenItem.Count)
		{
			if (CSData.eatenItem [i].Contains ("BloodA"))
			{
				this.isBloodA = true;
				break;
			}
			else
			{
				i++;
			}
		}

		if (isBloodA) {
			transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[3];
		} else {
			transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[1];
		}
		// Switching gravity off and setting isFlying hands control to the flight branch of
		// FixedUpdate.
		GetComponent<Rigidbody2D>().gravityScale = 0f;
		isFlying = true;
	}

	void touchBlockRJ(Collider2D other)
	{
		StartCoroutine(_touchBlockRJ(other));
	}
	
	IEnumerator _touchBlockRJ(Collider2D other)
	{
		Vector3 OrgScale = transform.localScale;
		transform.localScale = Vector3.zero;
		
		h = 0;
		other.GetComponent<Collider2D>().enabled = false;
		
		yield return new WaitForSeconds(0.3f);
		transform.localScale = OrgScale;


		// The placement offset depends on nextlevel: 58 uses (−0.5, 0.1) and also disables the
		// block's "Collider" child, 97 to 99 use (−0.1, 0.1), and all other levels use (0, 0.1).
		// Afterwards the player faces right.
		if (CSData.nextlevel == 58) {
			transform.position = other.transform.position + new Vector3 (-0.5f, 0.1f, 0);
			other.transform.FindChild ("Collider").GetComponent<Collider2D> ().enabled = false;
		} else if ((CSData.nextlevel == 97) || (CSData.nextlevel == 98) || (CSData.nextlevel == 99)) {
			transform.position = other.transform.position + new Vector3 (-0.1f, 0.1f, 0);
		} else {
			transform.position = other.transform.position + new Vector3(0, 0.1f, 0);
		}
		if(!facingRight)
		{
			Flip();
		}

		int i = 0;
		while (i < CSData.eatenItem.Count)
		{
			if (CSData.eatenItem [i].Contains ("BloodA"))
			{
				this.isBloodA = true;
				break;
			}
			else
			{
				i++;
			}
		}
		
		if (isBloodA) {
			transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[3];
		} else {
			transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite = CZ[1];
		}
		GetComponent<Rigidbody2D>().gravityScale = 0f;
		isFlying = true;
	}
	
	public void LoadLevel()
	{
		Application.LoadLevel("04_game");
	}

	public void setDieByTrap()
	{
		// Runs only when dead is set and clears it at once, so repeated calls spend a single
		// heart.
		if (dead)
		{
			dead = false;
			
			if (CSData.gameMode == GameMode.NORMAL)
			{				
				CSData.dieCountOnStage ++;
				// DieCount is stored as a string, parsed as Int64 and incremented. heart defaults
				// to 5 when absent, so a first death saves 4.
				SecurityPlayerPrefs.SetString("DieCount", (System.Convert.ToInt64(SecurityPlayerPrefs.GetString("DieCount","0")) + 1).ToString());
				SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart",5) - 1);
				
				Log.Write(string.Format("[Die]heart:{0}", SecurityPlayerPrefs.GetInt("heart",5)));
				if (SecurityPlayerPrefs.GetInt("heart",5) > 0)
				{
					// Destroying the "Stage" + nextlevel object and calling LevelController.init
					// rebuilds the current stage.
					Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);
					GameObject.Find("LevelManager").GetComponent<LevelController>().init();
				}
				else
				{					
					GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("GameOver").gameObject.SetActive (true);
					GameObject.Find("UI Root/Panel/Popup/Window/GameOver/TextGroup/Text_Coin").GetComponent<UILabel>().text = CSData.obtainedCoin.ToString();
					GameObject.Find("UI Root/Panel/Popup/Window/GameOver/TextGroup/Text_Pelmeni").GetComponent<UILabel>().text = CSData.obtainedPelmeni.ToString();
				}
			}
			else if (CSData.gameMode == GameMode.CHALLENGE)
			{
				CSData.ChallengeDeadTimes ++;
				SecurityPlayerPrefs.SetString("ChallengeDieCount", (System.Convert.ToInt64(SecurityPlayerPrefs.GetString("ChallengeDieCount","0")) + 1).ToString());
				
				CSData.challengeHeart --;
				
				Log.Write(string.Format("[Die]challengeHeart:{0}", CSData.challengeHeart));
				if (CSData.challengeHeart > 0)
				{
					Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);
					GameObject.Find("LevelManager").GetComponent<LevelController>().init();
				}
				else
				{
					// The Replay popup needs the saved ad count below MAXADCOUNT, no ad currently
					// flagged as showing, and a ready rewarded zone. It pauses the game with
					// timeScale 0. Every other case shows GameOver_Challenge.
					if ( SecurityPlayerPrefs.GetInt("ADCount", 0) < CSData.MAXADCOUNT && !CSData.IsShowingUnityADOnGame )
					{
						if ( Advertisement.IsReady ( "rewardedVideoZone" ) )
						{
							GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Replay").gameObject.SetActive (true);
							GameObject.Find ("UI Root/Panel/Popup/Window/Replay/TextGroup/Text_Stage").GetComponent<UILabel> ().text = ((CSData.nextlevel - 1).ToString ());
							// The best label shows the stored stage minus one when it equals
							// nextlevel. For example, a stored 12 with nextlevel 12 shows "11",
							// while a stored 15 shows "15".
							GameObject.Find ("UI Root/Panel/Popup/Window/Replay/TextGroup/Text_Best").GetComponent<UILabel> ().text = (SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1) == CSData.nextlevel)?(SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1) -1).ToString():SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1).ToString ();
							Time.timeScale = 0;
						}
						else
						{		
							GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("GameOver_Challenge").gameObject.SetActive (true);
							GameObject.Find ("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Stage").GetComponent<UILabel> ().text = ((CSData.nextlevel - 1).ToString ());
							GameObject.Find ("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Best").GetComponent<UILabel> ().text = (SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1) == CSData.nextlevel)?(SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1) -1).ToString():SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1).ToString ();
						}
					}
					else
					{				
						GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("GameOver_Challenge").gameObject.SetActive (true);
						GameObject.Find ("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Stage").GetComponent<UILabel> ().text = ((CSData.nextlevel - 1).ToString ());
						GameObject.Find ("UI Root/Panel/Popup/Window/GameOver_Challenge/TextGroup/Text_Best").GetComponent<UILabel> ().text = (SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1) == CSData.nextlevel)?(SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1) -1).ToString():SecurityPlayerPrefs.GetInt ("PlayChallengeStage", 1).ToString ();
					}
				}
				
			}
			
			// Sent after any death handled here, whichever mode branch ran.
			GameObject.Find("DataManager").SendMessage("updateData");
		}
	}


}
