using UnityEngine;

/// <summary>
/// Pulses the particle start size by m_Variation (25% by default) around its initial value, easing one way for
/// each m_IntervalVariation seconds and then reversing.
/// </summary>
public class ScalingParticles : MonoBehaviour {

	private ParticleSystem m_Particles;
	public bool m_IsGrow = false;

	public float m_Time;
	public float m_Variation = .25f;
	public float m_IntervalVariation = 1;
	private float m_InitScale;
	private float m_LowScale;
	private float m_BigScale;

	void Start () {
		m_Particles = GetComponent<ParticleSystem> ();
		m_InitScale = m_Particles.startSize;
		// With an initial size of 2 and the default variation, the range is 1.5 to 2.5.
		m_LowScale = m_InitScale - m_InitScale * m_Variation;
		m_BigScale = m_InitScale + m_InitScale * m_Variation;
	}
	
	// Update is called once per frame
	void Update () {
		m_Time += Time.deltaTime;
		if (m_Time >= m_IntervalVariation) {
			// Subtracting keeps leftover time, so the period doesn't drift with frame rate.
			m_Time -= m_IntervalVariation;
			m_IsGrow = !m_IsGrow;
		}
		float time = m_Time / m_IntervalVariation;
		if(m_IsGrow){
			m_Particles.startSize = Mathf.SmoothStep(m_LowScale,m_BigScale, time);
		}else{
			m_Particles.startSize = Mathf.SmoothStep(m_BigScale,m_LowScale, time);
		}
	}
}
