/*
 * A target that records hits instead of dying. Each hit adds its damage to a running sum, and
 * non-laser hits also spawn a floating number. Update shows the sum on a child text mesh once a
 * second, then clears it.
 */
using UnityEngine;

public class AimMech : Spaceship
{
	public bool m_ActiveMove;
    private float m_AverageDamage = 0;
    private TextMesh m_TextMesh;
    private float m_TimeLastDamage = -10;

    protected override void Init()
    {
        base.Init();

        m_TextMesh = transform.FindChild("Screen").FindChild("DamageCounter").GetComponent<TextMesh>();
        m_TextMesh.text = m_AverageDamage.ToString("N1");

    }

    void Awake()
    {
        m_Life = m_MaxLife;
        s_Spaceships.Add(this);
    }

	/// <summary>
	/// Empty and without a base call, so destroying this target adds no effects of its own.
	/// </summary>
	protected override void Destroy ()
	{
	}

    void OnEnable()
    {
        m_AverageDamage = 0;
        m_TimeLastDamage = 0;
        this.GetComponent<SpriteRenderer>().color = Color.white;
    }

    void OnDisable()
    {
        this.StopCoroutine(this.HittedColor());
        m_IsHitHappening = false;
    }

	private void Update () 
    {
        // Works as a one-second window: at 1.03 s hits of 12 and 8 display "20.0", and the extra
        // 0.03 s carries into the next window.
        m_TimeLastDamage += Time.deltaTime;

        if (m_TimeLastDamage >= 1)
        {
            m_TextMesh.text = m_AverageDamage.ToString("N1");
            m_TimeLastDamage -= 1;
            m_AverageDamage = 0;
        }
	}

    public override void Shoot(Bullet bullet)
    {
        if (!this.gameObject)
            return;

		if(!IsInBattlefield())
			return;

        if (!bullet.GetComponent<Laser>())
        {
            var damageCounter = Pool.Load("Prefabs/Warehouse/DamageCounter");
            // The damage is truncated to an integer: 3 times a multiplier of 1.5 gives 4.5, shown
            // as "4".
            damageCounter.GetComponent<DamageCounter>().m_String = ((int)(bullet.m_Damage * bullet.m_MultDamage)).ToString();
            damageCounter.transform.position = this.transform.position;
            damageCounter.transform.parent = Area.Instance.transform;
            Pool.Init(damageCounter);
        }
        m_AverageDamage += bullet.m_Damage * bullet.m_MultDamage;
        if (!m_IsHitHappening)
            this.StartCoroutine(HittedColor());
    }
}
