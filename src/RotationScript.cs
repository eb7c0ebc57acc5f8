using UnityEngine;

/// <summary>
/// Spins about Z at m_RotationPerSec turns per second; 0.5 is 180 degrees per second.
/// </summary>
public class RotationScript : BaseScript {
	public float m_RotationPerSec = 0.5f;
	void Update () {
		transform.Rotate(new Vector3(0,0,1) * m_RotationPerSec * 360 * Time.deltaTime);
	}
}
