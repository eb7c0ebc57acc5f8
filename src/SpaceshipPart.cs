/*
 * A hittable part of a ship (a boss wing): hits on it go to its ship. Once detached it drifts off
 * as debris and no longer hurts the ship.
 */
using UnityEngine;

public class SpaceshipPart : MonoBehaviour
{
    public Spaceship m_Spaceship;

    public void Shoot(Bullet bullet)
    {
        if (m_Spaceship)
        {
            m_Spaceship.Shoot(bullet);
        }
    }

    public void Detach(Vector2 force)
    {
        m_Spaceship = null;

        // Debris removes its parent once it is empty, so the part gets a root of its own.
        GameObject root = new GameObject(name + "_detached");
        root.transform.position = transform.position;
        transform.parent = root.transform;
        gameObject.layer = LayerMask.NameToLayer("Debris");

        Rigidbody2D body = rigidbody2D ? rigidbody2D : gameObject.AddComponent<Rigidbody2D>();
        body.isKinematic = false;
        body.velocity = force;
        gameObject.AddComponent<Debris>();
    }
}
