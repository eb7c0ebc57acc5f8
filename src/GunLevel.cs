/*
 * Each frame, shows a pulsing green logo when any upgrade tree of the parent gun can upgrade or
 * the next nanotechnology level is affordable, and a blue one otherwise. A clock logo appears
 * while any tree is upgrading, and a molecule logo appears once the gun owns any nanotechnology.
 */
using UnityEngine;

public class GunLevel : BaseScript
{
	private GameObject m_GreenLogo;
	private GameObject m_BlueLogo;
	private GameObject m_TimeLogo;
	private GameObject m_NanoLogo;
	private Gun m_Gun;
	
	private bool m_isGrow;
	private float m_Time;
	
	protected override void Init ()
	{
		base.Init ();
		m_GreenLogo = transform.FindChild("green").gameObject;
		
		m_BlueLogo = transform.FindChild("blue").gameObject;
		
		m_TimeLogo = transform.FindChild("Clock2").gameObject;
		
		m_NanoLogo = transform.FindChild("molecule").gameObject;
		
		m_Gun = transform.parent.GetComponent<Gun>();
		
		
		if(m_Gun.transform.parent.GetComponent<Anchor>() != null)
		{
			// Dividing by 1/(x*0.6666667) is the same as multiplying by it. With a player x-scale
			// of 1.5, the scale is unchanged.
			transform.localScale /= 1 / (Player.Instance.transform.localScale.x * 0.6666667f);
		}
	}
	
	void Update()
	{
		bool canUpgrade = false;
		
		// The loop stops at the first tree that can upgrade, so canUpgrade ends up true if any
		// tree can.
		foreach(UpgradeTree ut in m_Gun.m_UpgradeTrees)
		{
			
			canUpgrade = ut.CanUpgrade();
			
			if(canUpgrade == true)
			{
				break;
			}
		}
		
		// The count of owned nanotechnology levels is the index of the next price. When every
		// price is already bought, this check is skipped.
		if(m_Gun.m_Nanotechnology.Count < Nanotechnology.m_Prices.Count)
		{
			if(Nanotechnology.m_Prices[m_Gun.m_Nanotechnology.Count].Gold <= CrystalPocket.Gold)
			{
				canUpgrade = true;
			}
		}
			
		m_Time += Time.deltaTime;
		
		// m_Time wraps into [0,1), and m_isGrow flips once per second. The logo therefore smoothly
		// grows from 0.4 to 0.5 in one second and shrinks back in the next.
		if(m_Time >= 1.0f)
		{
			m_Time -= 1.0f;
			
			 m_isGrow = !m_isGrow;
		}
		
		if(canUpgrade)
		{
			m_GreenLogo.SetActive(true);
			m_BlueLogo.SetActive(false);
			
			if(m_isGrow)
			{
			
				m_GreenLogo.transform.localScale = Vector3.one * Mathf.SmoothStep(0.4f, 0.5f, m_Time);
				
			}
			else
			{
				m_GreenLogo.transform.localScale = Vector3.one * Mathf.SmoothStep(0.5f, 0.4f, m_Time);
			}
		}
		else
		{
			m_GreenLogo.SetActive(false);
			m_BlueLogo.SetActive(true);
			
			if(m_isGrow)
			{
			
				m_BlueLogo.transform.localScale = Vector3.one * Mathf.SmoothStep(0.4f, 0.5f, m_Time);
				
			}
			else
			{
				m_BlueLogo.transform.localScale = Vector3.one * Mathf.SmoothStep(0.5f, 0.4f, m_Time);
			}
		}
		
		//timelogo
		bool isTimer = false;
		
		foreach(UpgradeTree ut in m_Gun.m_UpgradeTrees)
		{
			isTimer = ut.IsUpgrading;
			
			if(isTimer == true)
			{
				break;
			}
		}
		m_TimeLogo.SetActive(isTimer);
		
		//nano
		
		m_NanoLogo.SetActive(m_Gun.m_Nanotechnology.Count == 0 ? false : true);
	}
}
