/*
 * Splash scene script that loads the main menu scene as soon as it starts.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {
	
	// Use this for initialization
	void Start ()
	{
		Application.LoadLevel("MainMenu");
	}
}
