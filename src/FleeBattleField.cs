/*
 * Added to the ships left when a stage ends: the ship stops shooting and steering, flies up off the
 * field and is removed once it leaves the Area. The chaser at the bottom stays.
 */
using UnityEngine;

public class FleeBattleField : MonoBehaviour
{
    public float m_Speed = 10f;

    private void Awake()
    {
        if (GetComponent<SlowerShip>())
        {
            enabled = false;
            Destroy(this);
            return;
        }

        foreach (Gun gun in GetComponentsInChildren<Gun>())
        {
            gun.enabled = false;
        }

        SteeringBehaviors steering = GetComponent<SteeringBehaviors>();
        if (steering)
        {
            steering.enabled = false;
        }

        ProtectShip protect = GetComponent<ProtectShip>();
        if (protect)
        {
            protect.enabled = false;
        }
    }

    private void FixedUpdate()
    {
        transform.position += Vector3.up * m_Speed * Time.fixedDeltaTime;
        if (!Area.Instance.collider2D.OverlapPoint(transform.position))
        {
            Destroy(gameObject);
        }
    }
}
