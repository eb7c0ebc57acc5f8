/*
 * Drives the near and distant layers of a star-field particle effect from the player's speed. Init
 * finds the two child particle systems, caches their initial start values and registers for
 * events. Until OnEvent receives the "Launch" trigger, both layers stay nearly still and emit
 * nothing. Each fixed step then sets emission, start speed and rate, and rescales every living
 * particle.
 */
using UnityEngine;

public class StarField : BaseScript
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


		// Wide screens (height/width under 1.4) stretch both emitters horizontally by 1.3,
		// matching the wider band used by PlanetField.
		float ratio = (float)Screen.height / (float)Screen.width;
		if(ratio < 1.4f)
		{
			m_StarFieldFront.transform.localScale = new Vector3(13f/10f, 1f, 1f);
			m_StarFieldBack.transform.localScale = new Vector3(13f/10f, 1f, 1f);
		}
	}

	void FixedUpdate()
	{
		// Above speed 500 new stars stop, but the particles already alive are still sped up and
		// culled below.
		if(Player.Instance.Speed > 500f)
		{
			m_StarFieldFront.enableEmission = false;
			m_StarFieldBack.enableEmission = false;
		}
		else
		{
			if(m_StarFieldFront.enableEmission == false)
			{
				m_StarFieldFront.enableEmission = true;
				m_StarFieldBack.enableEmission = true;
			}
		}

		// Speed is scaled against a baseline of 8: with a start speed of 2 and player speed 80 the
		// stars move at 20.
		float speed = m_OriginalSpeedFront * (Player.Instance.Speed / 8f);
		if (!m_IsLaunched)
		{
			speed = 0.1f;
		}
		m_StarFieldFront.startSpeed = speed;

		if (m_IsLaunched == false)
		{
			m_StarFieldFront.emissionRate = 0f;
		}
		else
		{
			m_StarFieldFront.emissionRate = Player.Instance.Speed / 8f;
		}

		// Rewriting each velocity makes speed changes apply at once to live particles, not only to
		// new ones.
		ParticleSystem.Particle[] tmp = new ParticleSystem.Particle[m_StarFieldFront.particleCount];
		m_StarFieldFront.GetParticles(tmp);
		for (int i = 0; i < tmp.Length; ++i)
		{
			tmp[i].velocity = tmp[i].velocity.normalized * m_StarFieldFront.startSpeed;
			if (tmp[i].position.z > 30f)
			{
				// A negative remaining lifetime makes the particle expire, culling stars that
				// travelled past z 30.
				tmp[i].lifetime = -1f;
			}
		}
		m_StarFieldFront.SetParticles(tmp, tmp.Length);

		speed = m_OriginalSpeedBack * (Player.Instance.Speed / 8f);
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
			m_StarFieldBack.emissionRate = Player.Instance.Speed / 8f;
		}

		tmp = new ParticleSystem.Particle[m_StarFieldBack.particleCount];
		m_StarFieldBack.GetParticles(tmp);
		for (int i = 0; i < tmp.Length; ++i)
		{
			tmp[i].velocity = tmp[i].velocity.normalized * m_StarFieldBack.startSpeed;
			if (tmp[i].position.z > 30f)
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
