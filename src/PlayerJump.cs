/*
 * Handles what happens when the player lands. Each physics step, while PlayerMovement reports the
 * player alive, a small circle at groundcheck is tested against the ground layers. A landing
 * (grounded, not rising, not yet latched) is then dispatched on the tag of the touched collider:
 * bounce at one of two strengths, fire a cannon, die, float on an SPB block, or do nothing.
 * PlayerMovement.isJumped is the shared latch: landing branches set it, and this script clears it
 * only once vertical velocity turns positive, so one landing gives one reaction. The force vector
 * is kept between jumps.
 */
using UnityEngine;

public class PlayerJump : MonoBehaviour {
	
	public bool grounded;
	public Transform groundcheck;
	public LayerMask ground;
	Collider2D col;
	public float jumpHeight = 100f;
	public float jumpHeight2 = 150f;
	public float groundRadius = 0.025f;
	public float velY;
	public float startJumpPositionX;
	
	Vector2 force = Vector2.zero;
	
	void Start () {
		// Physics2D.gravity is global, so this replaces gravity for every 2D rigidbody, not just
		// the player; the Vector3 is narrowed to its x and y.
		Physics2D.gravity = new Vector3(0,-14f,0);
		
	}
	
	void FixedUpdate() {
		if(!this.gameObject.GetComponent<PlayerMovement>().dead) {
			// Both calls run the same query: col keeps the touched collider for the tag checks,
			// and grounded uses Unity's Collider2D-to-bool conversion, true only for a live,
			// non-null collider, so col is usable whenever grounded is true.
			col = Physics2D.OverlapCircle(groundcheck.position, groundRadius, ground);
			grounded = Physics2D.OverlapCircle(groundcheck.position, groundRadius, ground);
			velY = GetComponent<Rigidbody2D>().velocity.y;	
			
			// velY <= 0 admits only resting or falling contacts; touching a block on the way up
			// triggers nothing.
			if(grounded && velY <= 0) {
				// isJumped limits the reaction to one per landing; the else branch below clears it
				// once velY turns positive.
				if(!this.GetComponent<PlayerMovement>().isJumped) {
					if( col.tag.Equals("Block2J")) {
						CSData.playSound("snd_jumpPlatform", 1.0f);
						// Snap onto the block: x keeps the player's own x, y becomes block y +
						// 1.5, z takes the block's. Example: block at (3, -2, 0) and player x 3.4
						// give (3.4, -0.5, 0).
						transform.position = col.transform.position + new Vector3(transform.position.x - col.transform.position.x, 1.5f, 0.0f);
						// Velocity is zeroed before the force so the jump height does not depend
						// on landing speed.
						GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						startJumpPositionX = transform.localPosition.x;
						// Only y is set; force.x keeps whatever the last normalJump left in it (0
						// or 100).
						force.y = jumpHeight2;
						GetComponent<Rigidbody2D>().AddForce(force);
						col.GetComponent<JumpController>().isJump = true;
						GetComponent<PlayerMovement>().isJumped = true;
					} else if( col.tag.Equals("BlockFJ")) {
						CSData.playSound("snd_jumpPlatform", 1.0f);
						CSData.playSound("snd_crack", 1.0f);
						transform.position = col.transform.position + new Vector3(transform.position.x - col.transform.position.x, 1.5f, 0.0f);
						GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						startJumpPositionX = transform.localPosition.x;
						force.y = jumpHeight2;
						GetComponent<Rigidbody2D>().AddForce(force);
						col.GetComponent<JumpController>().isJump = true;
						col.GetComponent<FadeObjectController>().isFade = true;
						GetComponent<PlayerMovement>().isJumped = true;
					}  else if( col.tag.Equals("BlockLJ")) {
						CSData.playSound("snd_cannon", 1.0f);
						
						// SendMessage calls the receiver synchronously and expects a touchBlockLJ
						// receiver on this GameObject.
						this.gameObject.SendMessage("touchBlockLJ", col);
						col.SendMessage("ActiveCannon");
						
						GameObject.FindWithTag("Player").SendMessage("InputDelay", 1.0f);
					}else if(col.tag.Equals("BlockRJ")) {
						CSData.playSound("snd_cannon", 1.0f);
						
						this.gameObject.SendMessage("touchBlockRJ", col);
						
						col.SendMessage("ActiveCannon");

						// && binds tighter than ||, so this is three (level, block name) pairs: 82
						// with Block2RJ2, 99 with Block2RJ, 104 with Block2RJ2; only those send
						// setJump.
						if(CSData.nextlevel == 82 && col.name.Equals("Block2RJ2") ||
							CSData.nextlevel == 99 && col.name.Equals("Block2RJ") ||
								CSData.nextlevel == 104 && col.name.Equals("Block2RJ2")) {
							this.gameObject.SendMessage("setJump");
						}

						GameObject.FindWithTag("Player").SendMessage("InputDelay", 1.0f);
					} else if(col.tag.Equals("BlockT") || col.tag.Equals("BlockMVT")) {
						if(!this.gameObject.GetComponent<PlayerMovement>().dead) {
							// Death is handled by scene and mode: shared maps cost a heart,
							// edit-mode test play restarts at once, and any other scene shows the
							// ghost.
							if(CSData.currScene == SceneName.MAP_SHARE ) {
								CSData.dieCountOnStage ++;
								this.gameObject.GetComponent<PlayerMovement>().dead = true;
								// Restarts directly when the ad count has reached MAXADCOUNT or
								// more than one heart remains (a missing heart key reads as 5);
								// otherwise a heart is still taken but play stops on the game-over
								// window.
								if(SecurityPlayerPrefs.GetInt("ADCount", 0) >= CSData.MAXADCOUNT || SecurityPlayerPrefs.GetInt("heart", 5) > 1) {
									SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
									GameObject.Find("DataManager").SendMessage("updateData");
									GameObject.Find("Stage").GetComponent<MapEditorStageController>().RestartGame();
								} else {
									SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
									GameObject.Find("DataManager").SendMessage("updateData");

									// With timeScale 0, scaled time and physics stop, so
									// FixedUpdate is not called until something restores it.
									Time.timeScale = 0f;
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow").gameObject.SetActive(true);
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star01").gameObject.SetActive(false);
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star02").gameObject.SetActive(false);
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Stars/Star03").gameObject.SetActive(false);
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ResultTitle").GetComponent<UILabel>().text = "Game Over";
									// "#,###" prints nothing for zero, hence the explicit
									// fallback; 1234 shows as "( 1,234 )".
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/PlayCount/Count").GetComponent<UILabel>().text = (CSData.selectedCustomMapItem.PlayCount > 0) ? CSData.selectedCustomMapItem.PlayCount.ToString( "( #,### )" ) : "( 0 )";
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/LikeCount/Count").GetComponent<UILabel>().text = (CSData.selectedCustomMapItem.LikeCount > 0) ? CSData.selectedCustomMapItem.LikeCount.ToString( "#,###" ) : "0";
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/MapNameLabel").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.MapName;
									GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ByNameLabel").GetComponent<UILabel>().text = "by " + CSData.selectedCustomMapItem.Creator;
									// The replay button sprite shows whether an ad is ready at
									// this moment.
									if(GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady()) {
										GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay2";
									} else {
										GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay3";
									}
								}
							}else if(CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY) {
								// Edit-mode test play neither counts the death nor costs a heart.
								this.gameObject.GetComponent<PlayerMovement>().dead = true;
								GameObject.Find("Stage").GetComponent<MapEditorStageController>().RestartGame();
							}else {
								CSData.dieCountOnStage ++;
								GameObject.Find("Buttons/Exit").SetActive(false);
								this.gameObject.GetComponent<PlayerMovement>().dead = true;
								this.gameObject.SendMessage("showGhost");
							}
						}
					} else if(col.tag.Equals("BlockSPB")) {
						CSData.playSound("snd_jumpPlatform", 1.0f);
						col.GetComponent<SPBController>().isSPB = true;
						GetComponent<PlayerMovement>().isSPBing = true;
						// gravityScale 0 leaves the player floating; nothing in this script
						// restores it.
						GetComponent<Rigidbody2D>().gravityScale = 0.0f;
					} else if(!col.tag.Equals("NotJump")) {
						if( col.tag.Equals("BlockF") ) {
							CSData.playSound("snd_crack", 1.0f);
							col.SendMessage("ActiveAnimation");
							col.GetComponent<FadeObjectController>().isFade = true;
						}
						if(!col.tag.Equals("DoubleJump") && !col.tag.Equals("Coin")) {
							normalJump(col);
						}
					}
					// Sent after every tag branch, death and NotJump included, whenever the
					// landing was not latched.
					GetComponent<PlayerMovement>().SendMessage("setHValue");
				}
			} else if(velY > 0) {
				// Rising clears the latch so the next landing can react again.
				GetComponent<PlayerMovement>().isJumped = false;
			}
		}
	}

	/// <summary>
	/// Standard bounce off col. It snaps 1.0 above the block (on BlockMV the current position is
	/// kept), zeroes velocity, and pushes with jumpHeight up, plus 100 sideways when isDoubleJump
	/// is set. Unlike normalJump2 it also clears isJump2.
	/// </summary>
	void normalJump(Collider2D col) {
		CSData.playSound("snd_jump", 1.0f);
		if(!col.tag.Equals("BlockMV")) {
			transform.position = col.transform.position + new Vector3(transform.position.x - col.transform.position.x, 1.0f, 0.0f);
		}
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		startJumpPositionX = transform.localPosition.x;
		// force is reset here, so x stays 0 unless the double-jump flag sets it.
		force = Vector2.zero;
		force.y = jumpHeight;
		if(GetComponent<PlayerMovement>().isDoubleJump) {
			force.x = 100;
		}
		GetComponent<Rigidbody2D>().AddForce(force);
		GetComponent<PlayerMovement>().isJumped = true;	
		GetComponent<PlayerMovement>().isJump2 = false;	
	}

	/// <summary>
	/// Same push as normalJump but from wherever the player is, with no block to snap to, and
	/// isJump2 left unchanged.
	/// </summary>
	void normalJump2() {
		CSData.playSound("snd_jump", 1.0f);
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		startJumpPositionX = transform.localPosition.x;
		force = Vector2.zero;
		force.y = jumpHeight;
		if(GetComponent<PlayerMovement>().isDoubleJump) {
			force.x = 100;
		}
		GetComponent<Rigidbody2D>().AddForce(force);
		GetComponent<PlayerMovement>().isJumped = true;	
	}
}
