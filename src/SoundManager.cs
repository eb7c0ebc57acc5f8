using UnityEngine;

/// <summary>
/// Plays clips through one static AudioSource made in Awake, which must run before any static call;
/// PlaySound and PlayMusic multiply volume by the sound or music preference, so 0.5 at 0.8 plays
/// 0.4, and an unset preference (0) silences them.
/// </summary>
public class SoundManager : BaseScript {

	private static AudioSource m_Audio;
	// Use this for initialization
	void Awake () {
		m_Audio = gameObject.AddComponent<AudioSource>();
	}

	protected override void Init (){
		base.Init();
	}
	
	public static void PlaySound(string path, float volume = 1){

		m_Audio.PlayOneShot(Resources.Load<AudioClip>(path),volume * PlayerPrefs.GetFloat("sound"));
	}

	public static void PlayMusic(string path, float volume = 1){

		m_Audio.PlayOneShot(Resources.Load<AudioClip>(path),volume * PlayerPrefs.GetFloat("music"));
	}

	/// <summary>
	/// Uses its own object, ignores the preferences, and is returned for the caller to control.
	/// </summary>
	public static AudioSource PlaySoundManipulable(string path, float volume = 1, bool loop = false){
		GameObject obj = new GameObject("Sound");
		AudioSource audio = obj.AddComponent<AudioSource>();
		audio.volume = volume;
		audio.clip = Resources.Load<AudioClip>(path);
		audio.loop = loop;
		audio.Play();

		return audio;
	}
}
