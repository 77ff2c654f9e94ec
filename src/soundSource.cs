/*
 * Holds every sound clip on one object that persists across scenes. During Awake it registers
 * itself in Vars.soundSource so other code can reach it, and getSnd maps clip names to clips.
 */
using UnityEngine;

public class soundSource : MonoBehaviour {	
	
	public AudioClip bgm_title;
	public AudioClip bgm_game;
	
	
	public AudioClip snd_getCoin;
	public AudioClip snd_jump;
	public AudioClip snd_jump2;
	public AudioClip snd_jumpPlatform;
	public AudioClip snd_laugh;
	public AudioClip snd_firework;
	public AudioClip snd_goal;
	public AudioClip snd_click;
	public AudioClip snd_die;
	public AudioClip snd_die2;
		
	public AudioClip snd_cannon;
	public AudioClip snd_crack;

	void Awake() {
		Vars.soundSource = GetComponent<soundSource>();
		
		
	}
	
	void Start () {
		DontDestroyOnLoad(transform.gameObject);
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Each name is compared in turn; an unknown name falls back to bgm_title, so getSnd("snd_xyz")
	/// returns the title music rather than null.
	/// </summary>
	public AudioClip getSnd(string name) {
		AudioClip sound = bgm_title;
		
		if(name == "bgm_title") sound = bgm_title;
		if(name == "bgm_game") sound = bgm_game;
			
		if(name == "snd_getCoin") sound = snd_getCoin;
		if(name == "snd_jump") sound = snd_jump;
		if(name == "snd_jump2") sound = snd_jump2;
		if(name == "snd_jumpPlatform") sound = snd_jumpPlatform;
		if(name == "snd_laugh") sound = snd_laugh;
		if(name == "snd_firework") sound = snd_firework;
		if(name == "snd_goal") sound = snd_goal;
		if(name == "snd_click") sound = snd_click;
		if(name == "snd_die") sound = snd_die;
		if(name == "snd_die2") sound = snd_die2;
		if(name == "snd_cannon") sound = snd_cannon;
		if(name == "snd_crack") sound = snd_crack;
		
		
		
		return sound;
	}
}
