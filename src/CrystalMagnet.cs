/*
 * Trigger zone that pulls crystals toward its center by overwriting their velocity each physics
 * step.
 */
using UnityEngine;

public class CrystalMagnet : BaseScript
{
    protected override void Init()
    {
        base.Init();
    }
    
    void OnTriggerStay2D(Collider2D collider)
    {

        if (collider.GetComponent<Crystal>() == false)
            return;

        collider.rigidbody2D.AddForce((base.transform.position - collider.transform.position).normalized * 20.0f);

        Vector3 direction = transform.position - collider.transform.position;
        float Dist = GetComponent<CircleCollider2D>().radius;

        // Speed falls from 30 at the center to a floor of 3 at the edge; with radius 2 and
        // distance 1 it is 15.
        collider.rigidbody2D.velocity = (direction.normalized * Mathf.Max(0.1f, ( Dist - direction.magnitude) / Dist) * 30.0f);
    }
}
