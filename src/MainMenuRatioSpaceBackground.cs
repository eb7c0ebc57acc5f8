/*
 * On start, if height divided by width is below 1.4, the TweenPosition's start x is divided by 1.3
 * and its end x is set to that same value.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/MainMenu/MainMenuRatioSpaceBackground")]
public class MainMenuRatioSpaceBackground : MonoBehaviour 
{
	private float m_RatioScreen = 1.0f;
	
	void Start () 
	{
		float ratioScreen = (float)Screen.height / (float)Screen.width;
		if (ratioScreen < 1.4f)
		{
			m_RatioScreen = 1.3f;
			
			TweenPosition t = GetComponent<TweenPosition>();
			
			t.from.x = t.to.x = t.from.x / m_RatioScreen;
		}
	}
	
	void Update () 
	{	
	}
}
