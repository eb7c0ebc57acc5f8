/*
 * Missile launcher that fires every frame through Gun.Shoot, hides its missile sprite after a
 * volley, and shows it again after half an attack interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissileGun : Gun
{
	Renderer m_Renderer;
	
	bool m_IsHitHappening;
	
	protected override void Init()
	{
		m_Renderer = transform.FindChild("SimpleGun").renderer;
		if (m_IsAllyGun)
		{
			// Set before base.Init so the base gun starts from this attack speed.
			m_AttackSpeed = 0.5f * m_SpeedAttackBonusPercent;
		}
		base.Init();
	}
	
	public override void AwakeGun()
	{
		base.AwakeGun();
		m_UpgradeTrees = new UpgradeTree[]{new UpgradeTreeMissileGunAttackDamage(this), new UpgradeTreeMissileGunIsAutoAim(this)};
		m_Price = new Price(300);
	}
	
	void Update()
	{
		Shoot();
	}
	
	/// <summary>
	/// Restores the sprite and clears the pending flag on disable, so the next enable starts
	/// visible and can schedule Repop again.
	/// </summary>
	void OnDisable()
	{
		ShowMissile();
	}
	
	public void ShowMissile()
	{
		if (m_Renderer)
		{
			m_Renderer.enabled = true;
		}
		m_IsHitHappening = false;
	}
	
	protected override List<GameObject> Shoot()
	{
		List<GameObject> bulletList = base.Shoot();
		// A non-null list means a volley was fired this frame.
		if (null != bulletList)
		{
			m_Renderer.enabled = false;
			// At most one Repop runs at a time.
			if (!m_IsHitHappening)
			{
				StartCoroutine(Repop());
			}
			foreach (var bulletObject in bulletList)
			{
				bulletObject.GetComponent<Missile>().m_IsAutoAim = m_IsAutoAim;
				bulletObject.transform.localScale = this.transform.lossyScale * 2;
			}
			
		}
		return bulletList;
	}
	
	IEnumerator Repop()
	{
		m_IsHitHappening = true;
		// Half an attack interval: with attack speed 0.5 and bonus 1, 1 / 0.5 * 0.5 = 1 s.
		float delay = 1 / (m_AttackSpeed * m_SpeedAttackBonusPercent) * 0.5f;
		yield return new WaitForSeconds(delay);
		m_Renderer.enabled = true;
		m_IsHitHappening = false;
	}
}
