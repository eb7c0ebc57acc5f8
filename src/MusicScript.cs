/*
 * Plays one looping track at a time from a resource path. PlayGame and PlayBoss remember their
 * track so that ResumeLastMusic can go back to it after PlayNyanCat, which is not remembered.
 * Asking for the track already playing does nothing; starting another one destroys the old
 * source's object first.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour
{
    public static MusicScript Instance;

    public string m_GameMusicPath = "Musics/Game";
    public string m_BossMusicPath = "Musics/Boss";
    public string m_NyanCatMusicPath = "Musics/NyanCat";

    AudioSource m_AudioSource;
    string m_CurrentPath;
    string m_LastPath;

    void Awake()
    {
        Instance = this;
    }

    public void PlayGame()
    {
        m_LastPath = m_GameMusicPath;
        Play(m_GameMusicPath);
    }

    public void PlayBoss()
    {
        m_LastPath = m_BossMusicPath;
        Play(m_BossMusicPath);
    }

    public void PlayNyanCat()
    {
        Play(m_NyanCatMusicPath);
    }

    public void ResumeLastMusic()
    {
        Play(m_LastPath);
    }

    // Like PlayMusic: a looping source at half volume times the "music" preference.
    void Play(string path)
    {
        // Before any track has played, both paths are null, so ResumeLastMusic returns here
        // without playing anything.
        if (path == m_CurrentPath)
            return;
        if (m_AudioSource)
            Destroy(m_AudioSource.gameObject);

        m_CurrentPath = path;
        m_AudioSource = SoundManager.PlaySoundManipulable(path, 0.5f, true);
        m_AudioSource.volume *= PlayerPrefs.GetFloat("music");
    }
}
