/*
 * Missile bullet whose trail particles on the first child stay hidden for 0.25 s of real time and
 * are tinted blue for ally shots or red for enemy shots. With m_IsAutoAim set, it turns toward the
 * closest spaceship at a capped rate. When destroyed inside the battlefield, it plays a pooled
 * explosion unless Player.IsOptimized.
 */
using UnityEngine;

public class Missile : Bullet
{
    public bool m_IsAutoAim = false;
    public Transform m_Target;
    public float m_MaxAnglePerSec = 90;
    ParticleSystem m_Particles;

    private float m_StartInit;

    protected override void Init()
    {
        base.Init();
        // Resets the sprite tint on each reuse.
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;

        m_Particles = transform.GetChild(0).GetComponent<ParticleSystem>();
        m_StartInit = Time.realtimeSinceStartup;

        m_Particles.renderer.enabled = false;
        m_Particles.startColor = m_IsAllyBullet ? Color.blue : Color.red;
    }

    protected override void Destroy()
    {
        if (false == IsInBattlefield())
        {
            return;
        }

        if (!Player.IsOptimized)
        {
            var anims = Pool.Load("Prefabs/Explosion2");
            // Bullet.m_Area is reached through the type, so every missile parents its explosion
            // under the same area.
            anims.transform.parent = Bullet.m_Area.transform;
            anims.transform.position = transform.position;

            // Stop, Clear and Play restart a reused effect from its beginning.
            anims.particleSystem.Stop();
            anims.particleSystem.Clear();
            anims.particleSystem.Play();
            Pool.Init(anims);
        }
    }

    protected override void FixUpdate()
    {
        base.FixUpdate();

        // time since init to prevent shoot our spaceship
        if (Time.realtimeSinceStartup - m_StartInit > 0.25f)
        {
            if (m_Particles.renderer.enabled == false)
            {
                m_Particles.renderer.enabled = true;
            }
        }

        if (false == m_IsAutoAim)
        {
            return;
        }

        if (true == m_IsAutoAim)
        {
            Spaceship tmpSpaceship = Spaceship.ClosestSpaceship(transform.position, m_IsAllyBullet);

            if (tmpSpaceship != null)
            {
                m_Target = tmpSpaceship.transform;
            }

            if (m_Target != null)
            {
                Quaternion targetRotation = Quaternion.FromToRotation(Vector3.up, m_Target.position - transform.position);
                // This caps the turn rate: 90°/s at a 0.02 s step with 30° between the z angles
                // gives 0.06, a 1.8° turn.
                float str = (m_MaxAnglePerSec * Time.fixedDeltaTime) / Mathf.Abs(targetRotation.eulerAngles.z - transform.rotation.eulerAngles.z);

                Quaternion newRotation = Quaternion.Slerp(transform.rotation, targetRotation, str);

                transform.rotation = newRotation;
            }
        }
    }
}
