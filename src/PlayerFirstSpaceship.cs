/*
 * Player's starting ship: sets up its seven upgrade trees, reveals anchor children as MaxAnchor
 * grows, fires a large ally light bullet as its ultimate, rams enemy ships, and plays a repeating
 * low-life warning. Damage taken also cuts the player's speed multiplier.
 */
using UnityEngine;

public class PlayerFirstSpaceship : Spaceship 
{
	#region Params
	private float m_LastWarningLife;
	private float m_TimeLoopWarningLife = 2f;
	private int m_MaxAnchor = 2;
	public int MaxAnchor
	{
		get{return m_MaxAnchor;}
		set
		{
			// Only increases do any work: raising from 2 to 4 activates the children "Anchor 03"
			// and "Anchor 04", while lowering just stores the value.
			if(m_MaxAnchor < value)
			{
				for(int i = m_MaxAnchor+1 ; i<=value; i++)
				{
					transform.FindChild("Anchor "+i.ToString("00")).gameObject.SetActive(true);
				}
				if(Warehouse.Instance && Warehouse.Instance.m_WarehouseActivated)
				{
					// While the warehouse is active, the "circle-02" marker is shown on every
					// Anchor in the scene, not only the new ones.
					Anchor[] anchors = FindObjectsOfType<Anchor>();
					foreach(Anchor a in anchors)
					{
						a.transform.FindChild("circle-02").gameObject.SetActive(true);
					}
				}
			}
			m_MaxAnchor = value;
		}
	}
	public float DamageUltimate
	{
		get{ return m_DamageUltimate;}
		set{ m_DamageUltimate = value;}
	}
	private float m_DamageUltimate = 1f;
	#endregion

	#region init
	protected override void Init()
	{
		// Set before base.Init so the base setup already sees an allied ship.
		m_IsAllySpaceShip = true;
		base.Init();
	}

	protected override void AwakeSpaceship()
	{
		base.AwakeSpaceship();
		m_UpgradeTrees = new UpgradeTree[] {
			new UpgradeTreeFirstSpaceshipMaxLife(),
			new UpgradeTreeFirstSpaceshipMaxAnchor(),
			new UpgradeTreeFirstSpaceshipMoveSpeed(),
			new UpgradeTreeFirstSpaceshipSpeed(),
			new UpgradeTreeFirstSpaceshipRegenEnergy(),
			new UpgradeTreeFirstSpaceshipCrystalMagnet(),
			new UpgradeTreeFirstSpaceshipUltimate(),
		};
		m_Price = new Price(0);
		m_PrefabPath = "Prefabs/Player/FirstSpaceship";
	}
	#endregion

	#region Ultimate
	public override void Ultimate ()
	{
		base.Ultimate ();
		GameObject bullet = Pool.Load("Prefabs/Bullets/LightBullet");
		bullet.transform.position = transform.position;
		bullet.transform.up = transform.up;
		bullet.transform.localScale = Vector3.one;
		ParticleSystem ps = bullet.GetComponent<ParticleSystem>();
		if(ps)
		{
			ps.startSize = 3f;
		}
		LightBullet lb = bullet.GetComponent<LightBullet>();
		lb.m_NbSubDivision = 6;
		// Damage comes from DamageUltimate, which starts at 1.
		lb.m_Damage = m_DamageUltimate;
		lb.m_IsAllyBullet = true;
		lb.m_AdditionalRotation = 0f;
		Pool.Init(bullet);
	}
	#endregion

	#region Life
	#region collision
	void OnCollisionEnter2D(Collision2D collision)
	{
		Spaceship spaceship = collision.gameObject.GetComponent<Spaceship>(); 
		if(!spaceship)
		{
			return;
		}
		// GolderCaller is excluded, so ramming it neither hurts the player nor kills it.
		if(spaceship as GolderCaller)
		{
			return;
		}
		// The player takes damage equal to the rammed ship's remaining life, then that ship is
		// zeroed and destroyed.
		Shoot(spaceship.Life);
		spaceship.Life = 0;
		Destroy(spaceship.gameObject);
	}
	#endregion

	public override void Shoot(float damage)
	{
		base.Shoot(damage);
		// Each point of damage cuts the speed multiplier by two.
		Player.Instance.ReduceMultiplierSpeed(damage*2f);
	}
	#endregion

	#region physique
	public override void FixUpdate ()
	{
		base.FixUpdate ();

		// Below 20% life the beep repeats every 2 * max(ratio * 5, 0.5) seconds: 19% gives 1.9 s,
		// and 10% or less gives 1 s. Real time is used, so time scale does not affect the
		// interval.
		if(Life / m_MaxLife < .2f && (Time.realtimeSinceStartup - m_LastWarningLife) > m_TimeLoopWarningLife*Mathf.Max(Life/m_MaxLife*5,.5f))
		{
			m_LastWarningLife = Time.realtimeSinceStartup;
			SoundManager.PlaySound("Sounds/LifeWarning",.75f);
		}
	}
	#endregion
}
