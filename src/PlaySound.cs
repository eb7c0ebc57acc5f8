/*
 * After m_WaitTime seconds, raises the player's speed multiplier by 3 and adds a ship boost. It
 * then plays a fixed speed sound and m_PathSound, and removes this component so all this happens
 * only once.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menu/PlaySound")]
public class PlaySound : BaseScript 
{
	#region Members
	public string m_PathSound;
	public float m_Volume = 1.0f;
	public float m_WaitTime = 1.0f;
	private float m_Time = 0;
	#endregion
	#region Unity Methods
	void Start ()
	{
		
	}


	void Update ()
	{
		m_Time += Time.deltaTime;
		if (m_Time >= m_WaitTime)
		{
			Player.Instance.MultiplierSpeed += 3.0f;
			Player.Instance.Spaceship.AddBoost();
			SoundManager.PlaySound("Sounds/Speed/speed_06", 0.75f);
			SoundManager.PlaySound(m_PathSound, m_Volume);
			Destroy(this);
		}
	}
	#endregion
}
