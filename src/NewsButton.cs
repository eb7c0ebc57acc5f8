/*
 * Shows a news button until the player opens the news for m_CurrentVersion; that version is stored
 * in PlayerPrefs, and a matching stored value removes the button at Start.
 */
using UnityEngine;

public class NewsButton : MonoBehaviour {

	public string m_CurrentVersion;
	private string m_KeyVersion = "NewsVersionReaded";

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey (m_KeyVersion)) {
			string version = PlayerPrefs.GetString (m_KeyVersion);
			if (version == m_CurrentVersion)
			{
				Destroy(gameObject);
			}
		}
	}

	public void OnClick()
	{
		PlayerPrefs.SetString (m_KeyVersion, m_CurrentVersion);
		Destroy (gameObject);
	}
}
