/*
 * Same two-layer star-field scheme, used as speed lines only while player speed lies between 300
 * and 600. Init disables and clears both emitters so nothing shows at start. Within the band,
 * size, speed multiplier and rate are eased by SmoothStep over a = (speed - 300) / 2000; the early
 * return keeps a within 0..0.15. Until the "Launch" trigger arrives, speeds stay at 0.1 and rate
 * at 0.
 */
using UnityEngine;

public class StarFieldSpeedLight : BaseScript
{
	ParticleSystem m_StarFieldFront;
	ParticleSystem m_StarFieldBack;
	float m_OriginalSpeedFront;
	float m_OriginalSpeedBack;
	float m_OriginalLifeFront;
	float m_OriginalLifeBack;
	bool m_IsLaunched;
	
	protected override void Init ()
	{
		base.Init ();
		m_StarFieldFront = transform.FindChild("part_starField").particleSystem;
		m_StarFieldBack = transform.FindChild("part_starField_distant").particleSystem;
		m_OriginalSpeedFront = m_StarFieldFront.startSpeed;
		m_OriginalSpeedBack = m_StarFieldBack.startSpeed;
		m_OriginalLifeFront = m_StarFieldFront.startLifetime;
		m_OriginalLifeBack = m_StarFieldBack.startLifetime;
		m_IsLaunched = false;
		InputManager.Instance.AddListener(this, InputManager.Priority.GAME);

		m_StarFieldFront.enableEmission = false;
		m_StarFieldBack.enableEmission = false;
		m_StarFieldFront.Clear();
		m_StarFieldBack.Clear();
	}
	
	void FixedUpdate()
	{
		// Leaving the band stops emission and skips the particle updates entirely.
		if (Player.Instance.Speed < 300f || Player.Instance.Speed > 600f)
		{
			m_StarFieldFront.enableEmission = false;
			m_StarFieldBack.enableEmission = false;
			return;
		}
		else
		{
			if(m_StarFieldFront.enableEmission == false)
			{
				m_StarFieldFront.enableEmission = true;
				m_StarFieldBack.enableEmission = true;
			}
		}
		
		float a = (Player.Instance.Speed - 300f) / 2000f;
		// The multiplier eases from 0.125 at speed 300 down toward 0.0078125; at speed 600, a is
		// 0.15, its SmoothStep weight is 0.0225 * 2.7 = 0.061, and the multiplier is about 0.118.
		float speed = m_OriginalSpeedFront * Player.Instance.Speed * Mathf.SmoothStep(0.125f, 0.0078125f, a);
		if (!m_IsLaunched)
		{
			speed = 0.1f;
		}
		// Over the band the front size only grows from 1 to about 5.2, and the back size from 0.5
		// to about 2.6.
		m_StarFieldFront.startSize = Mathf.SmoothStep(1f, 70f, a);
		m_StarFieldBack.startSize = Mathf.SmoothStep(0.5f, 35f, a);
		m_StarFieldFront.startSpeed = speed;
		
		if (m_IsLaunched == false)
		{
			m_StarFieldFront.emissionRate = 0f;
		}
		else
		{
			// The rate eases down from 75 to about 71 at speed 600, so fewer but larger streaks
			// appear as speed rises.
			m_StarFieldFront.emissionRate = Mathf.SmoothStep(75f, 10f, a);
		}
	
		ParticleSystem.Particle[] tmp = new ParticleSystem.Particle[m_StarFieldFront.particleCount];
		m_StarFieldFront.GetParticles(tmp);
		for (int i = 0; i < tmp.Length; ++i)
		{
			tmp[i].velocity = tmp[i].velocity.normalized * m_StarFieldFront.startSpeed;
			if (tmp[i].position.z > 30f)
			{
				tmp[i].lifetime = -1f;
			}
		}
		m_StarFieldFront.SetParticles(tmp, tmp.Length);

		
		speed = m_OriginalSpeedBack * Player.Instance.Speed * Mathf.SmoothStep(0.125f, 0.0078125f, a);
		if (!m_IsLaunched)
		{
			speed = 0.1f;
		}
		m_StarFieldBack.startSpeed = speed;
		
		
		if (m_IsLaunched == false)
		{
			m_StarFieldBack.emissionRate = 0f;
		}
		else
		{
			m_StarFieldBack.emissionRate = Mathf.SmoothStep(75f, 10f, a);
		}
		
		tmp = new ParticleSystem.Particle[m_StarFieldBack.particleCount];
		m_StarFieldBack.GetParticles(tmp);
		for (int i = 0; i < tmp.Length; ++i)
		{
			tmp[i].velocity = tmp[i].velocity.normalized * m_StarFieldBack.startSpeed;
			// The distant layer culls farther out than the near one, at z 50 instead of 30.
			if (tmp[i].position.z > 50f)
			{
				tmp[i].lifetime = -1f;
			}
		}
		m_StarFieldBack.SetParticles(tmp, tmp.Length);
	}
	public override void OnEvent(BaseEvent action)
	{
		base.OnEvent (action);
		TriggerEvent triggerEvent = action as TriggerEvent;
		if (triggerEvent != null)
		{
			if (triggerEvent.Event == "Launch")
			{
				m_IsLaunched = true;
			}
		}
	}
}
