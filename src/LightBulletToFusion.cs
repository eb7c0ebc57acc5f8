/*
 * Bullets that home on the fixed point (0, 3) and, on arrival, feed a shared core LightBullet held
 * in static fields. Each arrival starts the bullet's fade-out and grows the core. The 40th arrival
 * halves the core's size, explodes it through ManualEplosion and clears the slot, so the next
 * arrival builds a new core. ResetStaticData clears that shared state.
 */
using UnityEngine;
using System.Collections;

public class LightBulletToFusion : Bullet
{
    public int m_NbSubDivision = 9;

    const int k_MaxBullet = 40;
    
    private float m_Time = 0;
    private float m_CurrentRot = 0;
    private ParticleSystem m_Particles;
    private bool m_IsDestroying = false;

    /// <summary>
    /// This field is shared across all instances; null means no core exists yet.
    /// </summary>
    private static LightBullet m_Bullet;
    private static int m_BulletCount = 0;
    private float m_InitSize;

    public static void ResetStaticData()
    {
        m_Bullet = null;
        m_BulletCount = 0;
    }

    protected override void Init()
    {
        base.Init();

        m_CurrentRot = transform.rotation.eulerAngles.z;
        m_Particles = GetComponent<ParticleSystem>();

        if (m_Particles)
            m_Particles.renderer.enabled = false;

        StartCoroutine( ActiveParticles() );

        m_InitSize = transform.localScale.x;

        m_Time = 0;
        m_IsDestroying = false;
        
        // Enemy bullets get yellow particles.
        if (!m_IsAllyBullet && m_Particles)
        {
            m_Particles.startColor = Color.yellow;
        }

		SoundManager.PlaySound("Sounds/Whoosh/whoosh" + Random.Range(1, 3), 1);

        TweenColor tween = GetComponent<TweenColor>();
        if (tween)
        {
            tween.Reset();
        }

        if (!Player.IsOptimized)
        {

            GetComponent<TrailArc>().Clear();
            GetComponent<TrailArc>().enabled = true;
        }
    }

    protected override void Destroy()
    {
        // In this Destroy hook, ScalingParticles is removed from the current core if one exists.
        if (m_Bullet)
        {
            ScalingParticles script = m_Bullet.GetComponent<ScalingParticles>();
            if (script)
            {
                Destroy(script);
            }
        }

        GetComponent<TrailArc>().Clear();
        GetComponent<TrailArc>().enabled = false;
    }

    IEnumerator ActiveParticles()
    {
        yield return new WaitForSeconds(0.1f);
        if (m_Particles)
        {
            m_Particles.Clear();
            m_Particles.renderer.enabled = true;
        }
    }

    protected override void FixUpdate()
    {
        base.FixUpdate();

        m_Time += Time.fixedDeltaTime;

        if (m_IsDestroying)
        {
            rigidbody2D.velocity = Vector2.zero;
        }
        else
        {
            Vector3 fusionPos = new Vector3(0, 3, 0);
            Vector3 dir = fusionPos - transform.position;

            // Speed is scaled by the physics step, so m_Speed 500 at 0.02 s moves 10 units per
            // second; the direction is recomputed each step to home on the point.
            rigidbody2D.velocity = (dir.normalized * m_Speed * Time.fixedDeltaTime);

            if (dir.magnitude < 0.5f)
            {
                // ToDestroy sets m_IsDestroying, so this bullet takes the other branch from now on
                // and is counted only once.
                StartCoroutine(ToDestroy());

                if (m_Bullet == null)
                {
                    // The core is instantiated rather than pooled, and is flagged below to be
                    // destroyed, not pooled, after it explodes.
                    m_Bullet = ((GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Bullets/RedLightBullet"))).GetComponent<LightBullet>();
                    m_Bullet.name = "___MOI___";
                    m_Bullet.m_Damage *= 2;
                    m_Bullet.transform.position = new Vector3(0, 3, -5);
                    m_Bullet.transform.rotation = Quaternion.identity;
					m_Bullet.m_AdditionalRotation = UnityEngine.Random.Range(0f, 360f);
                    m_Bullet.m_Speed = 0;
                    m_Bullet.m_IsAllyBullet = false;

                    m_BulletCount = 0;
                    m_Bullet.transform.localScale = Vector3.one;
                    if (m_Bullet.GetComponent<ParticleSystem>())
                    {
                        m_Bullet.GetComponent<ParticleSystem>().startSize = 3;
                    }
                    else
                    {
                        m_Bullet.transform.localScale = Vector3.one * 3;
                    }
                    m_Bullet.m_IsDestroyToPool = false;
                    // Its explosion spawns nine children that each carry 4 and do not split
                    // further; its damage ends at 8.
                    m_Bullet.m_NbSubDivision = 9;
                    m_Bullet.m_Damage = 8;
                    m_Bullet.OldSpeed = 0;
                }
                
                m_BulletCount ++;

                // Growth follows SmoothStep: 20 arrivals give t = 0.5 and a start size of 6.5, and
                // 40 give 12, which is halved to 6 before the burst. The initial size of 3 is
                // replaced on the first arrival by a value near 1.
                float timeEffect = m_BulletCount / (float)k_MaxBullet;

                if (m_Bullet.GetComponent<ParticleSystem>())
                {
                    m_Bullet.GetComponent<ParticleSystem>().startSize = Mathf.SmoothStep(1, 12, timeEffect);
                }
                else
                {
                    m_Bullet.transform.localScale = Vector3.one * Mathf.SmoothStep(1, 3, timeEffect);
                }

                if (m_BulletCount >= k_MaxBullet)
                {
                    if (m_Bullet.GetComponent<ParticleSystem>())
                    {
                        m_Bullet.GetComponent<ParticleSystem>().startSize *= 0.5f;
                    }
                    else
                    {
                        m_Bullet.transform.localScale *= 0.5f;
                    }
                    // Dropping the reference lets the exploding core finish on its own while a new
                    // one forms.
                    m_Bullet.ManualEplosion();
                    m_BulletCount = 0;
                    m_Bullet = null;
                }
            
            }
        }
    }

    IEnumerator ToDestroy() 
    {
        m_Time = 0;
        m_IsDestroying = true;

        SoundManager.PlaySound("Sounds/bolt", 0.25f);

        // TweenColor was reset in Init, so enabling it starts the color fade.
        GetComponent<TweenColor>().enabled = true;

        yield return new WaitForSeconds( 0.5f );

        if (m_Particles)
            m_Particles.emissionRate = 0;

        yield return new WaitForSeconds( 0.5f );
        Pool.DestroyToPool(gameObject);
    }
}
