using UnityEngine;

/// <summary>
/// Bobs the object about its start position, vertically if m_IsUp and otherwise horizontally, with
/// each eased swing lasting m_TimeToMove seconds.
/// </summary>
public class Rebound : BaseScript {

	public float m_DeltaMove = 1;
	public float m_TimeToMove = 1;
	public bool m_IsUp = true;

	private float m_Time;
	private Vector3 m_InitialPosition;
	private float m_IsGrow = 1;

	protected override void Init (){
		base.Init ();
		m_InitialPosition = transform.localPosition;
	}

	void Update () {
		m_Time += Time.deltaTime;
		float time = m_Time / m_TimeToMove;

		if (m_IsUp) {
			// Eases from -m_DeltaMove to +m_DeltaMove, and runs reversed while m_IsGrow is -1.
			transform.localPosition = m_InitialPosition + m_IsGrow * new Vector3 (0, Mathf.SmoothStep (- m_DeltaMove, + m_DeltaMove, time), 0);
		} else {
			transform.localPosition = m_InitialPosition + m_IsGrow *new Vector3 (Mathf.SmoothStep (- m_DeltaMove, + m_DeltaMove, time), 0, 0);
		}


		if (time >= 1) {
			// Keeps the overshoot, and the sign flip makes the next swing start where this one
			// ended.
			m_Time -= m_TimeToMove;
			m_IsGrow *= -1;
		}
	}
}
