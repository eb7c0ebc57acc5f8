/*
 * Drives a debris piece that lives for a random 2 to 6 seconds. Each physics step it pushes itself
 * vertically against changes in the player's speed, and destroys itself at once if it leaves the
 * play area. When its lifetime ends it fades out over half a second, then destroys itself and its
 * parent if no siblings remain.
 */
using System.Collections;
using UnityEngine;
[AddComponentMenu("Scripts/Game/Debris")]
public class Debris : BaseScript
{
    #region Members
    private float m_LastSpeed;
    private float m_LastVelY;
    private float m_LifeTime;
    private float m_Time;
    #endregion
    #region Unity Methods
    protected override void Init()
    {
        base.Init();
        m_LastSpeed = Player.Instance.Speed;
        m_LastVelY = rigidbody2D.velocity.y;
        m_LifeTime = Random.Range(2.0f, 6.0f);
        renderer.material.color = Color.grey;
    }

    void FixedUpdate()
    {
        // After the lifetime is reached this returns early, so Fade starts only on the step that
        // crosses it.
        if (m_Time >= m_LifeTime) return;

        m_Time += Time.fixedDeltaTime;
        if (m_Time >= m_LifeTime)
            StartCoroutine(Fade());
        else
        {
            if (!Area.Instance.collider2D.OverlapPoint(transform.position))
            {
                DestroyMeth();
                return;
            }

            float newSpeed = Player.Instance.Speed;
            // Example: player speed rising from 10 to 12 gives acc -0.8, a downward push. Falling
            // from 12 to 10 gives +0.8, damped to 0.04 upward. Scaling by mass keeps the resulting
            // acceleration the same for any mass.
            float acc = (newSpeed - m_LastSpeed) * -0.4f;
            if (newSpeed < m_LastSpeed)
                acc *= 0.05f;
            rigidbody2D.AddForce(Vector2.up * 10.0f * acc * rigidbody2D.mass);
            m_LastSpeed = newSpeed;
        }
    }
    #endregion
    #region Methods
    private IEnumerator Fade()
    {
        float t = 0;
        float timeToFade = 0.5f;
        while (t < timeToFade)
        {
            Color c = renderer.material.color;
            c.a = Mathf.SmoothStep(1.0f, 0.0f, t / timeToFade);
            renderer.material.color = c;
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        DestroyMeth();
    }

    private void DestroyMeth()
    {
        Transform parent = gameObject.transform.parent;
        // Detaching first removes this object from the parent's childCount now, since Destroy only
        // takes effect at the end of the frame.
        gameObject.transform.parent = null;
        Destroy(gameObject);
        if (parent.childCount == 0)
            Destroy(parent.gameObject);
    }
    #endregion
}
