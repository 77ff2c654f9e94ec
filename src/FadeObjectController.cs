/*
 * Once isFade is set, lifts the object and fades its sprite every frame, spawning the effect
 * prefab once at the start. When alpha runs out, map-edit and shared play keep the object: fading
 * blocks lose their collider, coins and double jumps simply stop, and the goal removes the player
 * and then either restarts the stage or shows the success screen. In every other mode the object
 * is destroyed.
 */
using UnityEngine;

public class FadeObjectController : MonoBehaviour 
{
	public bool isFade = false;
	public SpriteRenderer _sr;
	public GameObject effect;
	public float TempAlpha = 1f;
	public float distance = 1f;
	public float moveSpeed = 1f;
	public float alphaSpeed = 1.5f;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!isFade)
			return;
		
		if(TempAlpha > 0)
		{
			// True only while TempAlpha still equals 1, before the first decrement, so each fade
			// spawns one effect.
			if(TempAlpha == 1)
			{
				if(effect != null)
				{
					GameObject puff = (GameObject)Instantiate(effect, transform.position, transform.rotation);
					// Parented to this object's parent, so the effect neither follows this
					// object's rise nor is destroyed with it.
					puff.transform.parent = transform.parent;
				}
			}
			
			transform.Translate(0, Time.deltaTime * moveSpeed * distance, 0);
			// At alphaSpeed 1.5, alpha falls from 1 to 0 in about 0.67 seconds.
			TempAlpha -= Time.deltaTime * alphaSpeed;
			_sr.color = new Color(255, 255, 255, TempAlpha);
		}
		else
		{
			if(CSData.gameMode == GameMode.MAP_EDIT_PLAY)
			{
				if(gameObject.name.Equals("BlockF") || gameObject.name.Equals("BlockFJ"))
				{
					isFade = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
				}
				else if(gameObject.tag.Equals("Coin") || gameObject.tag.Equals("DoubleJump"))
				{
					isFade = false;
				}
				else if(gameObject.tag.Equals("nextlevel"))
				{
					// Here the player is removed after 0.05 seconds, before the stage restarts;
					// shared play waits 0.5 seconds.
					Destroy(GameObject.FindWithTag("Player").gameObject, 0.05f);
					transform.FindChild("Particle System1").gameObject.SetActive(false);
					transform.FindChild("Particle System2").gameObject.SetActive(false);
					GameObject.Find("Stage").GetComponent<MapEditorStageController>().RestartGame();
					isFade = false;
				}
			}
			else if(CSData.gameMode == GameMode.SHARE_PLAY)
			{
				if(gameObject.name.Equals("BlockF") || gameObject.name.Equals("BlockFJ"))
				{
					isFade = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
				}
				else if(gameObject.tag.Equals("Coin") || gameObject.tag.Equals("DoubleJump"))
				{
					isFade = false;
				}
				else if(gameObject.tag.Equals("nextlevel"))
				{
					Destroy(GameObject.FindWithTag("Player").gameObject, 0.5f);
					transform.FindChild("Particle System1").gameObject.SetActive(false);
					transform.FindChild("Particle System2").gameObject.SetActive(false);
					isFade = false;
					
					CSData.playSound("snd_goal", 1.0f);
					GameObject.Find("UI Root").transform.FindChild("BackButton").gameObject.SetActive(false);
					GameObject.Find("SuccessCamera").transform.FindChild("Success").gameObject.SetActive(true);
				}
			}
			else
			{
				Destroy(gameObject);				
			}
		}
	}
}
