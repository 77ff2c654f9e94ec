using UnityEngine;

/// <summary>
/// Plays one-shot sounds on an object named after the clip, which ends with it, and the music on
/// one kept object named "Audio: bgm" (SceneManager looks for it by that name).
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	private const string MUSIC_NAME = "Audio: bgm";
	private AudioSource music;

	public void Play(AudioClip clip, float volume = 1f)
	{
		if (clip == null) return;
		GameObject go = new GameObject(clip.name);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.Play();
		Destroy(go, clip.length);
	}

	public void PlayMusic(AudioClip clip, float volume)
	{
		if (music == null) {
			GameObject go = new GameObject(MUSIC_NAME);
			DontDestroyOnLoad(go);
			music = go.AddComponent<AudioSource>();
			music.loop = true;
		}
		music.clip = clip;
		music.volume = volume;
		music.Play();
	}

	public void SetMusicVolume(float volume)
	{
		if (music != null) music.volume = volume;
	}

	public void StopMusic()
	{
		if (music == null) return;
		music.Stop();
		music.gameObject.SetActive(false);
		Destroy(music.gameObject);
		music = null;
	}
}
