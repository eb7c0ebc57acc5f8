/*
 * Slides the object in along its up axis from m_Dist units back to where it was placed. It plays
 * m_SoundToPlay once the start delay has passed.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Menu/MoveHere")]
public class MoveHere : BaseScript 
{
	#region Members
	public float m_Dist = 20.0f;
	
	public float m_TimeToAppear = 1.0f;
	public float m_TimeBeforeStart = 1.0f;	
	public string m_SoundToPlay;
	
	private Vector3 m_InitialPos;
	private Vector3 m_TargetPos;
	private bool m_IsSoundPlayed = false;
	private float m_Time;
	#endregion
	
	#region Unity Methods
	protected override void Init ()
	{
		base.Init ();
		
		m_TargetPos = transform.position;
		// Moves the object back at once so the slide starts there; the placed position becomes the
		// target.
		m_InitialPos = transform.position -= (transform.up * m_Dist);
	}
	
	void Update ()
	{
		m_Time += Time.deltaTime;

		// The ratio is negative during the delay and above 1 afterwards. SmoothStep clamps it, so
		// the object holds at the start, eases in, then stays at the target.
		float ratio = ((m_Time - m_TimeBeforeStart) / m_TimeToAppear);
		
		if (!m_IsSoundPlayed && m_Time >= m_TimeBeforeStart)
		{
			m_IsSoundPlayed = true;
			SoundManager.PlaySound(m_SoundToPlay);
		}

		transform.position = new Vector3(Mathf.SmoothStep(m_InitialPos.x, m_TargetPos.x, ratio),
		                                 Mathf.SmoothStep(m_InitialPos.y, m_TargetPos.y, ratio),
		                                 Mathf.SmoothStep(m_InitialPos.z, m_TargetPos.z, ratio));
	}
	#endregion
}
