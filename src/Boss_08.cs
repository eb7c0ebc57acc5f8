/*
 * Runs a boss that has no attack of its own: it spawns a series of protector ships one after
 * another, then removes itself once every protector is gone. Init starts the spawning coroutine,
 * which fills m_protectors and finally sets m_IsBossPoped. FixUpdate ignores the list until that
 * flag is set, so the boss cannot end while ships are still being spawned. On removal it clears
 * stationary enemy light bullets and every fusion bullet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_08 : BaseBoss 
{
	public Transform m_TargetSpaceships;
	public int m_NbSubSpaceship = 10;
	/// <summary>
	/// Set only after the last protector has spawned; it gates the end check in FixUpdate.
	/// </summary>
	private bool m_IsBossPoped;
	private List<Spaceship> m_protectors = new List<Spaceship>();

	#region Init
	protected override void Init()
	{
		base.Init();
		StartCoroutine(PopSubSpaeship());
	}

	protected override void Destroy()
	{
		// Only enemy bullets moving at 0.1 or less are touched. Small ones (scale x below 2) are
		// deleted, and larger ones are halved in scale and exploded.
		var allBullet = FindObjectsOfType<LightBullet>();
		foreach(var b in allBullet)
		{
			if(b.m_IsAllyBullet)
			{
				continue;
			}
			if(b.rigidbody2D.velocity.magnitude > .1f)
			{
				continue;
			}
			if(b.transform.localScale.x < 2f)
			{
				Destroy(b.gameObject);
			}
			else
			{
				b.transform.localScale*=.5f;
				b.ManualEplosion();
			}
		}

		var allBulletFusion = FindObjectsOfType<LightBulletToFusion>();
		foreach(var b in allBulletFusion)
		{
			Destroy(b.gameObject);
		}
		// Resets the class's static state once every fusion bullet object has been destroyed.
		LightBulletToFusion.ResetStaticData();
	}

	private IEnumerator PopSubSpaeship()
	{
		for(int i=0; i<m_NbSubSpaceship; i++)
		{
			GameObject sub = Instantiate(Resources.Load<GameObject>("Prefabs/Spaceships/Bosses/Boss_08_Sub")) as GameObject;
			sub.transform.position = this.transform.position;
			ProtectShip ps = sub.GetComponent<ProtectShip>();
			// Each protector gets its own radius between 5.5 and 7.5. Even indices go left and odd
			// ones do not, so with 10 ships five circle each way.
			ps.m_RadiusProtection = Random.Range(5.5f, 7.5f);
			ps.m_TargetSpaceship = m_TargetSpaceships;
			ps.m_IsGoLeft = i%2 ==0;
			m_protectors.Add(sub.GetComponent<Spaceship>());

			// reglage evenement survival
			if(BattleField.Instance.m_IsSurvivalMode)
			{
				Spaceship sp = sub.GetComponent<Spaceship>();
				// Survival scaling is exponential: at level 2 max life is multiplied by 20^2 =
				// 400, then life is refilled to that max.
				sp.m_MaxLife*=Mathf.Pow(20f,BattleField.Instance.m_SurvivalLvl);
				sp.Life = sp.m_MaxLife;
				sp.m_DropQuantity*=5;

				GameObject gunbO = Instantiate(Resources.Load<GameObject>("Prefabs/Guns/SimpleGun")) as GameObject;
				SimpleGun sbGun = gunbO.GetComponent<SimpleGun>();
				// Tree 0 is forced only above level 1 and is capped at 4, so level 6 gives upgrade
				// level 4; tree 1 is always forced to 2.
				if(BattleField.Instance.m_SurvivalLvl > 1)
				{
					sbGun.m_UpgradeTrees[0].ForceUpgradeLevel(Mathf.Min(BattleField.Instance.m_SurvivalLvl, 4));
				}
				sbGun.m_UpgradeTrees[1].ForceUpgradeLevel(2);
				sbGun.enabled = true;
				gunbO.transform.parent = sp.transform;
				gunbO.transform.localPosition = Vector3.zero;

				// Covers every Gun under the ship, including the SimpleGun just attached, setting
				// each damage multiplier to 4.
				foreach(Gun gun in sp.GetComponentsInChildren<Gun>())
				{
					gun.m_MulDamage = 4f;
				}
			}

			// The wait comes after each spawn, so with ten protectors the flag is set 15 seconds
			// after Init.
			yield return new WaitForSeconds(1.5f);
		}
		m_IsBossPoped = true;
	}
	#endregion

	#region Logic
	protected override void FixUpdate()
	{
		if(!m_IsBossPoped)
		{
			return;
		}

		bool AreAllDestroy = true;
		// A destroyed protector tests false through Unity's object check, and one live protector
		// is enough to keep the boss. With zero protectors the boss is destroyed on the first
		// check.
		foreach(Spaceship spaceShip in m_protectors)
		{
			if(spaceShip)
			{
				AreAllDestroy = false;
				break;
			}
		}
		if(AreAllDestroy)
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
