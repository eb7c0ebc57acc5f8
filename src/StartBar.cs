/*
 * Runs the launch-timing gauge: a bar moves up and down, and a left press fixes its height as the
 * launch strength. Update swings m_T between 0 and 0.5 and maps it through 1-cos into m_Ratio (0
 * to 1), lighting the lamp above 0.9. Within each Init-to-launch cycle, only the first press is
 * handled: it grades the ratio into one of four messages, reports it to analytics, fires the
 * Launch and Launched events with the ratio, and plays a speed sound. ToDestroy then waits, sets
 * m_IsLeaving, and Update slides the gauge off to the left before destroying it.
 */
using UnityEngine;
using System.Collections;

public class StartBar : BaseScript
{
	Transform m_StartBar;

	Spaceship m_PlayerSpaceship;

	SpriteRenderer m_Light;

	bool m_IsGrow;
	bool m_IsDestroy;
	float m_T;
	float m_Ratio;

	public GameObject m_PerfectText;
	public GameObject m_SoCloseText;
	public GameObject m_NotBadText;
	public GameObject m_SeriouslyText;
	public GameObject m_TouchToLaunch;
	
	bool m_IsLeaving;
	bool m_IsCliking;

	/// <summary>
	/// Multiplies the oscillation rate. At 1, rising from 0 to 0.5 takes half a second, so one full
	/// swing takes one second.
	/// </summary>
	public float m_SpeedRatio = 1;

	protected override void Init ()
	{
		base.Init ();

		m_StartBar = transform.FindChild("Bar");
		
		
		m_Light = transform.FindChild("Light").GetComponent<SpriteRenderer>();
		
		m_PlayerSpaceship = GameObject.Find("Player").GetComponent<Spaceship>();
		
		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
		
		m_Ratio = 0;
		m_IsGrow = true;
		m_IsDestroy = false;
		m_T = 0;
	}

	protected override void Destroy ()
	{
		base.Destroy ();

		InputManager.Instance.RemoveListener(this);
	}

	void Update () 
	{
		if(m_IsLeaving)
		{
			m_T += Time.deltaTime;
			// ToDestroy reset m_T to 0, so x goes from 0.2 to -1 of the viewport over one second
			// before the object is destroyed.
			float x = Mathf.SmoothStep(0.2f, -1f, m_T);
			transform.position = Camera.main.ViewportToWorldPoint(new Vector3(x, 0.4f, 1));
			if(m_T > 1f)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			
			transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.2f, 0.4f, 1));
			
			if(!m_IsDestroy)
			{
				if(m_IsGrow)
				{
					m_T += m_SpeedRatio*Time.deltaTime;
					if(m_T >= 0.5f)
					{
						m_T = 0.5f;
						m_IsGrow = false;
					}
				}
				else
				{
					m_T -= m_SpeedRatio*Time.deltaTime;
					if(m_T <= 0)
					{
						m_T = 0;
						m_IsGrow = true;
					}
				}
				
				// For m_T in 0..0.5 this gives 0..1, e.g. m_T=0.25 gives 1-0.707≈0.29. The lamp
				// lights only above about m_T=0.468.
				m_Ratio = 1-Mathf.Cos(m_T*Mathf.PI);
				
				m_Light.enabled = (m_Ratio > 0.9f);
			}
		}
		
		
		// This runs in every state, so after launch the bar keeps the height it had when frozen. A
		// ratio of 0.5 puts it at y=0.
		m_StartBar.transform.localPosition = new Vector3(0f, Mathf.Lerp (-3f, 3f, m_Ratio), 0f);

	}

	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin (action);
		
		// After launch, further presses are ignored here.
		if (m_IsDestroy)
			return;
		
		if(action.Action == InputManager.Action.MOUSE_LEFT)
		{
			action.Invalidate();
			StartCoroutine (ToDestroy());
			Destroy(m_TouchToLaunch);

            // The ratio thresholds are 0.9, 0.75 and 0.5. A perfect launch is snapped to a ratio
            // of exactly 1 before it is reported and fired.
            if (m_Ratio > 0.9f) {
                
				m_Ratio = 1f;
				
				m_PerfectText.SetActive (true);

                GoogleUniversalAnalytics.Instance.sendEventHit("Game", "StartBar", "Perfect", (int)(m_Ratio*10));
				
			} else if (m_Ratio > 0.75f) {
				
				m_SoCloseText.SetActive (true);

                GoogleUniversalAnalytics.Instance.sendEventHit("Game", "StartBar", "SoClose", (int)(m_Ratio*10));

            } else if (m_Ratio > 0.5f) {
				
				m_NotBadText.SetActive (true);

                GoogleUniversalAnalytics.Instance.sendEventHit("Game", "StartBar", "NotBad", (int)(m_Ratio*10));
				
			} else {
				
				m_SeriouslyText.SetActive (true);

                GoogleUniversalAnalytics.Instance.sendEventHit("Game", "StartBar", "Seriously?", (int)(m_Ratio*10));
			}
			
			// Launch
			
			InputManager.Instance.FireEvent(new TriggerEvent("Launch", m_Ratio.ToString(), true));
			InputManager.Instance.FireEvent(new TriggerEvent("Launched", m_Ratio.ToString(), true));

			// The sound index is SmoothStep(1,6) truncated: a ratio of 1 plays speed_06 and a
			// ratio of 0 plays speed_01.
			SoundManager.PlaySound("Sounds/Speed/speed_0" + ((int)Mathf.SmoothStep(1f, 6f, m_Ratio)).ToString (), 4f);

			m_IsCliking = true;

		}
	}
	public override void OnEventUpdate(ActionEvent action)
	{
		base.OnEventUpdate (action);
		
		if (m_IsCliking)
		{
			if(action.Action == InputManager.Action.MOUSE_LEFT)
			{
				action.Invalidate();
			}
		}
	}
	public override void OnEventEnd(ActionEvent action)
	{

		base.OnEventEnd (action);
		
		if (m_IsCliking)
		{
			if(action.Action == InputManager.Action.MOUSE_LEFT)
			{
				action.Invalidate();
				m_IsCliking = false;
			}
		}
	}
	
	IEnumerator ToDestroy () 
	{
		// The lamp state is read before m_T is reset, so it reflects the ratio at the last Update.
		bool isPerfectLaunch = m_Light.enabled;
		
		m_T = 0;
		m_IsDestroy = true;
		
		if (isPerfectLaunch) {
			Player.Instance.m_PerfectLaunch++;
			
			// 15 toggles at 0.1 s each make 1.5 s of flashing before leaving.
			int nbFlash = 15;
			for (int i = 0; i < nbFlash; i++)
			{
				m_Light.enabled = !m_Light.enabled;
				yield return new WaitForSeconds(1.5f/nbFlash);
			}
			m_Light.enabled = false;
			
		} else {
			yield return new WaitForSeconds(1.0f);
		}

		m_IsLeaving = true;

	}
}
