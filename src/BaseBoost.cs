/*
 * Base for falling pickups. Each physics step sets a downward velocity of m_Speed, pushes the
 * pickup one unit per second toward x = 0 while IsInBattlefield is false, and destroys it once it
 * leaves the shared Area collider. Subclasses call OnBaseTriggerEnter on pickup to add m_Score to
 * the player.
 */
using UnityEngine;

public class BaseBoost : BaseScript
{
    //type
    public enum BoostType
    {
        Speed,
        Energy,
        Aid,
    };

    //private static fields
    protected static Collider2D m_Area = null;

    //public fields
    public int m_Score = 0;
    public float m_Speed = 2f;

    //private methods
    protected override void Init()
    {
        base.Init();

        rigidbody2D.velocity = -Vector2.up * m_Speed;

        if (m_Area == null)
        {
            m_Area = Area.Instance.collider2D;
        }
    }
    void FixedUpdate()
    {
        FixUpdate();
    }

    //protected methods
    protected virtual void FixUpdate()
    {
        // Velocity is reset every step, so the sideways push below never builds up across steps.
        rigidbody2D.velocity = -Vector2.up * m_Speed;

        if (!IsInBattlefield())
        {
            // Left of zero pushes right and right of zero pushes left; for example, x = -3 adds
            // (1, 0).
            rigidbody2D.velocity += (transform.position.x < 0f ? 1 : -1) * Vector2.right;
        }

        if (!m_Area.OverlapPoint(transform.position))
        {
            Destroy(gameObject);
        }
    }
    protected void OnBaseTriggerEnter()
    {
        Player.Instance.m_Score += m_Score;
    }
}
