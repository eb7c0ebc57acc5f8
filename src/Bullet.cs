/*
 * Projectile used by both sides. Init sets layer, speed, colour, sorting layer and scale from
 * m_IsAllyBullet, working from the speed and scale captured in Awake. Each physics step moves it
 * along its up axis and returns it to Pool once it leaves the Area collider. On hitting a
 * Spaceship or SpaceshipPart it hands itself to that object's Shoot, then returns to the pool.
 * Destroy may spawn a light impact.
 */
using UnityEngine;

public class Bullet : BaseScript
{
    //protected static fields
    protected static Collider2D m_Area = null;

    //public fields
    public bool m_IsAllyBullet = false;
    public float m_MultDamage = 1f;
    public float m_Damage = 1f;
    public float m_Speed = 20f;
    public bool m_IsLightEplosion = true;
    public float m_SizeMultIfEnnemy = 1f;

    public float m_SpeedMultIfAlly = 1f;
    public bool m_IsChangeColor = true;

    //private members
    private Vector3 m_OldSize;
    private float m_OldSpeed;

    //private methods
    void Awake()
    {
        m_OldSize = transform.localScale;
        m_OldSpeed = m_Speed;
    }
    protected override void Init()
    {
        base.Init();

        if (m_Area == null)
        {
            m_Area = Area.Instance.collider2D;
        }

        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();

        if (m_IsAllyBullet)
        {
            // Only allied bullets get the speed multiplier; the enemy branch restores the base
            // speed.
            m_Speed = m_OldSpeed * m_SpeedMultIfAlly;
            gameObject.layer = LayerMask.NameToLayer("AllyBullet");
            if (sprite)
            {
                if (m_IsChangeColor)
                {
                    sprite.color = new Color(0.0f, 0.0f, 0.5f);
                }

                // Hack for Missile
                if (!(this is Missile))
                {
                    sprite.sortingLayerName = "AllyBullet";
                }
            }
            // Allied bullets go back to the base scale, which undoes any enemy scaling from an
            // earlier Init.
            transform.localScale = m_OldSize;
        }
        else
        {
            m_Speed = m_OldSpeed;
            gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
            if (sprite)
            {
                if (m_IsChangeColor)
                {
                    sprite.color = new Color(1.0f, 0.0f, 0.0f);
                }

                // Hack for Missile
                if (!(this is Missile))
                {
                    sprite.sortingLayerName = "Bullet";
                }
            }
            // For example, a base scale of (1, 1, 1) with m_SizeMultIfEnnemy 2 gives (2, 2, 2).
            transform.localScale = m_OldSize * m_SizeMultIfEnnemy;
        }

        // Parents the bullet under the Area object.
        transform.parent = m_Area.transform;
    }
    protected override void Destroy()
    {
        base.Destroy();

        // An impact light is spawned only inside the battlefield, only for bullets with
        // m_IsLightEplosion set, and only when Player.IsOptimized is false.
        if (IsInBattlefield() && m_IsLightEplosion)
        {
            if (!Player.IsOptimized)
            {
                // The light is positioned, tagged with the bullet's side and parented before
                // Pool.Init is called on it.
                GameObject lp_impact = Pool.Load("Prefabs/Impacts/ImpactLight");
                lp_impact.transform.position = transform.position;
                lp_impact.GetComponent<ImpactLight>().m_IsAllyLight = m_IsAllyBullet;
                lp_impact.transform.parent = m_Area.transform;

                Pool.Init(lp_impact);
            }
        }
    }

    //public properties
    public float OldSpeed
    {
        get
        {
            return m_OldSpeed;
        }
        set
        {
            m_OldSpeed = value;
        }
    }

    void FixedUpdate()
    {
        FixUpdate();
    }

    //protected methods
    protected virtual void FixUpdate()
    {
        // The speed is multiplied by fixedDeltaTime. With m_Speed 20 and a 0.02 s fixed step, the
        // velocity is 0.4 units per second along transform.up.
        rigidbody2D.velocity = transform.up * m_Speed * Time.fixedDeltaTime;

        if (!m_Area.OverlapPoint(transform.position))
        {
            // Leaving the Area collider returns the bullet to the pool rather than destroying it.
            Pool.DestroyToPool(gameObject);
        }
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        Spaceship spaceship = collider.gameObject.GetComponent<Spaceship>();
        // A Spaceship on the collider takes precedence, and a SpaceshipPart is checked only when
        // there is none. Any other collider leaves the bullet untouched.
        if (spaceship)
        {
            spaceship.Shoot(this);
            Pool.DestroyToPool(gameObject);
        }
        else
        {
            SpaceshipPart sp = collider.gameObject.GetComponent<SpaceshipPart>();
            if (sp)
            {
                sp.Shoot(this);
                Pool.DestroyToPool(gameObject);
            }
        }
    }
}
