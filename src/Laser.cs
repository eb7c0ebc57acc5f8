/*
 * Beam form of Bullet. Instead of moving, it raycasts 50 units along its up axis each physics step
 * against the opposing spaceship layer and stretches its sprite to the hit point. Every step it
 * stays in contact, it calls Shoot on the hit Spaceship or SpaceshipPart. A child impact particle
 * object is created once, coloured by side and shown at the hit point. The texture scrolls and its
 * tiling follows the beam length through shader floats.
 */
using UnityEngine;

public class Laser : Bullet
{
    //private methodes, fields
    private int m_LayerMask;
    private GameObject m_LaserImpact;
    private SpriteRenderer m_LaserRenderer;

    public float m_SpeedOffset = 1f;

    /// <summary>
    /// Replaces Bullet's Init without calling it, so speed, scale and Area parenting from Bullet
    /// are not applied here.
    /// </summary>
    protected override void Init()
    {
        m_LaserRenderer = GetComponent<SpriteRenderer>();

        // The impact object is instantiated only the first time Init runs on this component and
        // reused afterwards, starting hidden and parented to the beam.
        if (m_LaserImpact == null)
            m_LaserImpact = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Impacts/LaserImpact")) as GameObject;
        m_LaserImpact.SetActive(false);
        m_LaserImpact.transform.parent = transform;

        if (m_IsAllyBullet)
        {
            gameObject.layer = LayerMask.NameToLayer("AllyBullet");
            ParticleSystem lp_system = m_LaserImpact.GetComponent<ParticleSystem>();
            Color l_color = Color.blue;
            gameObject.GetComponent<SpriteRenderer>().color = l_color;
            lp_system.startColor = l_color;

            // 1 << layer index makes a mask with only that bit set; for example, layer 9 gives
            // 512.
            m_LayerMask = 1 << LayerMask.NameToLayer("EnemySpaceship");
            m_LaserRenderer.sortingLayerName = "AllyBullet";
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
            ParticleSystem lp_system = m_LaserImpact.GetComponent<ParticleSystem>();
            Color l_color = Color.red;
            gameObject.GetComponent<SpriteRenderer>().color = l_color;
            lp_system.startColor = l_color;

            m_LayerMask = 1 << LayerMask.NameToLayer("AllySpaceship");
            m_LaserRenderer.sortingLayerName = "Bullet";
        }
    } 
    protected override void FixUpdate()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, 50, m_LayerMask);
        if (hit.collider)
        {
            //resize beam
            SpriteRenderer sprite = m_LaserRenderer;
            // Worked example: a hit 5 units away, a texture 200 pixels high and x scale 1 give 5 *
            // (1 / 2) * 1 * 0.5 = 1.25 as the new y scale.
            float length = (hit.point - (Vector2)transform.position).magnitude * (1f / (sprite.material.mainTexture.height / 100f)) * transform.localScale.x * 0.5f;
            transform.localScale = new Vector3(transform.localScale.x, length, transform.localScale.z);

            //impact effect
            if (!Player.IsOptimized)
            {
                m_LaserImpact.transform.position = hit.point;
                m_LaserImpact.SetActive(true);
            }

            //damage
            Spaceship lp_shoot = hit.collider.GetComponent<Spaceship>();
            // Damage is applied on every physics step the beam touches the target, not once per
            // contact.
            if (lp_shoot)
            {
                lp_shoot.Shoot(this);
            }
            else
            {
                SpaceshipPart lp_sp = hit.collider.GetComponent<SpaceshipPart>();
                if (lp_sp)
                {
                    lp_sp.Shoot(this);
                }
            }
        }
        else
        {
            // With no hit the beam takes its full 50-unit length. A 200-pixel texture gives a y
            // scale of 50 * (1 / 2) = 25; this formula does not use x scale or the 0.5 factor.
            transform.localScale = new Vector3(transform.localScale.x, 50 * (1f / (renderer.material.mainTexture.height / 100f)), transform.localScale.z);
            m_LaserImpact.SetActive(false);
        }

        //Update Offset beam
        Vector2 l_offset = Vector2.zero;
        l_offset.x = m_LaserRenderer.material.GetFloat("_OffsetX");
        l_offset.y = m_LaserRenderer.material.GetFloat("_OffsetY");

        // The y offset drops by m_SpeedOffset * fixedDeltaTime each step, for example 1 * 0.02 =
        // 0.02, which scrolls the beam texture.
        l_offset.y -= m_SpeedOffset * Time.fixedDeltaTime;

        m_LaserRenderer.material.SetFloat("_OffsetX", l_offset.x);
        m_LaserRenderer.material.SetFloat("_OffsetY", l_offset.y);

        //Update Tilling
        Vector2 l_tilling = Vector2.zero;
        l_tilling.x = m_LaserRenderer.material.GetFloat("_TileX");
        l_tilling.y = m_LaserRenderer.material.GetFloat("_TileY");

        // Overwrites the _TileY value just read with half the current y scale, for example 1.25 to
        // 0.625. _TileX is written back unchanged.
        l_tilling.y = transform.localScale.y * 0.5f;

        m_LaserRenderer.material.SetFloat("_TileX", l_tilling.x);
        m_LaserRenderer.material.SetFloat("_TileY", l_tilling.y);
    }
}
