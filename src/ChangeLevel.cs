/*
 * Loads the scene named in m_LevelToLoad as soon as this object awakes.
 */
using UnityEngine;

public class ChangeLevel : MonoBehaviour {


	public string m_LevelToLoad;



	// Use this for initialization
	void Awake () {
		Application.LoadLevel(m_LevelToLoad);

	}
}
