/*
 * Muzzle flash that starts at half scale, tinted blue for allies and red otherwise. It then grows
 * and fades by five units per second until invisible, and at that point returns itself to the
 * pool.
 */
using UnityEngine;

public class GunShootLight : BaseScript
{
    public bool m_IsAllyLight = false;

    public bool m_IsDestroy = true;

    private SpriteRenderer m_SpriteRenderer;

    protected override void Init()
    {
        base.Init();
        transform.localScale = Vector3.one * 0.5f;
        m_SpriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();

        if (m_IsAllyLight)
        {
            m_SpriteRenderer.color = Color.blue;
        }
        else
        {
            m_SpriteRenderer.color = Color.red;
        }

    }

    private void Update()
    {
        // Lights with m_IsDestroy false stay lit until their owner pools them.
        if (!m_IsDestroy) return;

        transform.localScale += Vector3.one * Time.deltaTime * 5;

        Color color = m_SpriteRenderer.color;
        // From full alpha, the fade takes 0.2 s.
        color.a -= Time.deltaTime * 5;
        m_SpriteRenderer.color = color;

        if (color.a <= 0.0f)
        {
            Pool.DestroyToPool(gameObject);

            // Reparenting under the area detaches the flash from the gun anchor.
            gameObject.transform.parent = Area.Instance.transform;
        }
    }
}
