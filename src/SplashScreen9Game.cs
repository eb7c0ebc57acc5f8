using UnityEngine;
using System.Collections;

/// <summary>
/// After m_TimeToSkip seconds of scaled time, loads the scene named SplashScreen.
/// </summary>
public class SplashScreen9Game : MonoBehaviour {

	public float m_TimeToSkip = 2;
	// Use this for initialization
	void Start () {
		StartCoroutine(WaitTime(m_TimeToSkip));
	}

	IEnumerator WaitTime(float timeToWait)
	{
		yield return new WaitForSeconds(timeToWait);
		Application.LoadLevel("SplashScreen");
	}
}
