/*
 * On start, plays m_MusicPath through SoundManager and keeps the source and its base volume in
 * static fields. It then scales the volume by the saved "music" preference.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menu/PlayMusic")]
public class PlayMusic : MonoBehaviour 
{
	#region Members
	public string m_MusicPath;
	public static AudioSource m_AudioSource;
	public static float m_InitialVolume;
	#endregion
	
	#region
	void Start ()
	{
		m_AudioSource = SoundManager.PlaySoundManipulable( m_MusicPath, 0.5f, true );
		m_InitialVolume = m_AudioSource.volume;
		m_AudioSource.volume *= PlayerPrefs.GetFloat("music");
	}
	#endregion
}
