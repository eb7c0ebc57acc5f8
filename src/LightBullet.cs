/*
 * Light bullet that wobbles around its spawn heading and bursts into a ring of smaller bullets on
 * impact. Init resets the per-shot fields so a pooled instance starts fresh, and hides particles
 * for 0.1 s. FixUpdate drives the wobble, or, while exploding, holds the bullet still and grows
 * its particles. Hitting a ship or part, or calling ManualEplosion, runs ToDestroy, which splits
 * the bullet, fades emission, restores particle settings, then pools or destroys it.
 */
using UnityEngine;
using System.Collections;

public class LightBullet : Bullet
{
    public int m_NbSubDivision = 9;
    public float m_AdditionalRotation = 0;
    private float m_CurrentRotVar = 0;

    private const float m_RotVar = 20; // en degré
    private const float m_TimeToVar = 0.5f;

    private float m_Time = 0;
    private bool m_IsGrow = false;
    private float m_CurrentRot = 0;
    private ParticleSystem m_Particles;
    private bool m_IsDestroying = false;

    public bool m_IsDestroyToPool = true;
    private float m_StartSize;

    protected override void Init()
    {
        base.Init();

        // This is the wobble center: the rotation set before Init, such as a child's ring angle.
        m_CurrentRot = transform.rotation.eulerAngles.z;
        m_Particles = GetComponent<ParticleSystem>();

        if (m_Particles)
            m_Particles.renderer.enabled = false;

        if (m_Particles)
        {
            m_StartSize = m_Particles.startSize;
        }

        m_IsDestroying = false;

        m_Time = 0;
        m_IsGrow = false;

        StartCoroutine( ActiveParticles() );
        
		// The integer Random.Range picks whoosh1 or whoosh2.
		SoundManager.PlaySound("Sounds/Whoosh/whoosh" + Random.Range(1, 3), 1);

        TweenColor tween = GetComponent<TweenColor>();
        if (tween)
        {
            tween.Reset();
        }
    }

    protected override void Destroy()
    {
        // The trail is cleared and disabled here; ActiveParticles turns it back on 0.1 s after the
        // next Init unless optimized.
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

        if (!Player.IsOptimized)
        {

            GetComponent<TrailArc>().Clear();
            GetComponent<TrailArc>().enabled = true;
        }
    }

    private void Explode()
    {
        // Each generation halves the count. A value of 9 spawns nine children 40° apart, each
        // carrying 4, and those spawn nothing because 2 is below 3.
        int newCount = (int)(m_NbSubDivision * 0.5f);

        if (newCount < 3)
            return;

        for (int i = 0; i < m_NbSubDivision; i++)
        {
            // Enemy bullets load the prefab with the Red prefix.
            var newBullet = Pool.Load("Prefabs/Bullets/" + (m_IsAllyBullet ? "" : "Red") + "LightBullet");
            newBullet.transform.position = transform.position;
            newBullet.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, m_AdditionalRotation + i * (360f / m_NbSubDivision)));
            newBullet.transform.localScale = transform.localScale * 0.5f;

            

            var particles = newBullet.GetComponent<ParticleSystem>();
            if (particles)
            {
                particles.startSize = GetComponent<ParticleSystem>().startSize * 0.5f;
            }

            // Fields are set before Pool.Init below so the child starts with its own count,
            // damage, side and speed.
            LightBullet bullet = newBullet.GetComponent<LightBullet>();

            bullet.m_NbSubDivision = newCount;
            bullet.m_Damage = Mathf.Max(m_Damage * 0.25f, 1);
            bullet.m_IsAllyBullet = m_IsAllyBullet;
            bullet.m_AdditionalRotation = 0;
            bullet.m_Speed = 700;

            // IMPORTANT !!!!
            Pool.Init(newBullet);
        }
    }

    protected override void FixUpdate()
    {
        base.FixUpdate();

        // Ally bullets whose count is 6 burst on their own once they rise above y = 10.
        if (transform.position.y > 10 && !m_IsDestroying && m_IsAllyBullet && m_NbSubDivision == 6)
        {
            StartCoroutine( ToDestroy() );
        }

        m_Time += Time.fixedDeltaTime;

        if (m_IsDestroying)
        {
            // ToDestroy zeroed m_Time, so the start size eases to double over 0.5 s and then stays
            // there.
            if (m_Particles)
                m_Particles.startSize = Mathf.SmoothStep(m_StartSize, m_StartSize * 2, m_Time / 0.5f);
            rigidbody2D.velocity = Vector2.zero;
        }
        else
        {
            if (m_Time >= m_TimeToVar)
            {
                // Subtracting keeps the overshoot, so the half-second swings stay in step with
                // elapsed time.
                m_Time -= m_TimeToVar;
                m_IsGrow = !m_IsGrow;
            }

            // SmoothStep swings the heading between −20° and +20° and back on each 0.5 s turn.
            if (m_IsGrow)
                m_CurrentRotVar = Mathf.SmoothStep(-m_RotVar, m_RotVar, m_Time / m_TimeToVar);
            else
                m_CurrentRotVar = Mathf.SmoothStep( m_RotVar, -m_RotVar, m_Time / m_TimeToVar);

            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, m_CurrentRot + m_CurrentRotVar));
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // An exploding bullet ignores further contacts, so it hits only one target.
        if (m_IsDestroying)
        {
            return;
        }

        var spaceship = collider.gameObject.GetComponent<Spaceship>();
        if (spaceship)
        {
            spaceship.Shoot(this);

            StartCoroutine( ToDestroy() );
        }
        else
        {
            var spaceshipPart = collider.gameObject.GetComponent<SpaceshipPart>();
            if (spaceshipPart)
            {
                spaceshipPart.Shoot(this);

                StartCoroutine( ToDestroy() );
            }
        }
    }

	public void ManualEplosion()
	{
		StartCoroutine( ToDestroy() );
	}


    IEnumerator ToDestroy() 
    {
        m_Time = 0;
        m_IsDestroying = true;

        Explode();
        SoundManager.PlaySound("Sounds/ultimateImpact", 1);

        yield return new WaitForSeconds( 0.5f );

        float emissionRate = 0;
        if (m_Particles)
        {
            emissionRate = m_Particles.emissionRate;
            m_Particles.emissionRate = 0;
        }

        yield return new WaitForSeconds( 0.5f );

        if (m_Particles)
        {
            // These are restored so a pooled reuse starts with the original emission and size.
            m_Particles.emissionRate = emissionRate;
            m_Particles.startSize = m_StartSize;
        }

        if (m_IsDestroyToPool)
            Pool.DestroyToPool( gameObject );
        else
            Destroy(gameObject);
    }
}
