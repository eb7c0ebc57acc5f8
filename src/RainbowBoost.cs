/*
 * Temporary player boost that sets the player's rainbow flag on Init. Half a second later it
 * raises the speed multiplier and adds 0.5 to the attack speed and damage bonus percents. It then
 * grows the multiplier every physics step and destroys itself after m_TimeBoost seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RainbowBoost : BaseScript 
{
	public float m_InitSpeedBoost = 10f;
	public float m_ProgSpeedBoost = 1f;
	public float m_TimeBoost = 5f;

	private float m_Time = 0;

	protected override void Init()
	{
		base.Init();
		StartCoroutine(FirstBoost());
		Player.Instance.m_IsRainbowBoostActivate = true;
	}
	private IEnumerator FirstBoost()
	{
		yield return new WaitForSeconds(0.5f);
		Player.Instance.MultiplierSpeed += m_InitSpeedBoost;
		Spaceship player = Player.Instance.Spaceship;
		player.SpeedAttackBonusPercent += 0.5f;
		player.DamageBonusPercent += 0.5f;
	}	
	
	protected override void Destroy()
	{
		base.Destroy();

		MusicScript.Instance.ResumeLastMusic ();
		// Skips the player-side cleanup when the player object is already gone.
		if (!Player.Instance.gameObject)
			return;
		GameObject reactor = Player.Instance.transform.FindChild("SimpleReactor").gameObject;
		reactor.SetActive (true);

		// Takes back the two 0.5 bonuses that FirstBoost added.
		Spaceship player = Player.Instance.Spaceship;
		player.SpeedAttackBonusPercent -= 0.5f;
		player.DamageBonusPercent -= 0.5f;
		Player.Instance.m_IsRainbowBoostActivate = false;
	}

	private void FixedUpdate()
	{
		if (!Player.Instance.gameObject)
			return;
		// With m_ProgSpeedBoost at 1, the multiplier grows by about 1 per second, so the default 5
		// seconds add roughly 5 on top of the initial 10.
		Player.Instance.MultiplierSpeed += Time.fixedDeltaTime * m_ProgSpeedBoost;
		m_Time += Time.fixedDeltaTime;
		if(m_Time >= m_TimeBoost)
		{
			Destroy(gameObject);
		}
	}
}
