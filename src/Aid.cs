/*
 * Health pickup: when it touches an object carrying a Player, it adds m_Life to that object's
 * Spaceship and removes itself. It also counts the pickup on Player.Instance, plays a sound, logs
 * an analytics event and awards its score.
 */
using UnityEngine;

public class Aid : BaseBoost
{
    //public fields
    public float m_Life = 15;

    //public methodes
    void OnTriggerEnter2D(Collider2D collider)
    {
        Player player = collider.GetComponent<Player>();
        // Colliders without a Player component are ignored.
        if (!player)
            return;

        player.GetComponent<Spaceship>().AddLife(m_Life);
        // Unity destroys the object at the end of the frame, so the lines below still run.
        Destroy(gameObject);

        Player.Instance.m_Aid++;
        SoundManager.PlaySound("Sounds/pickup");
        GoogleUniversalAnalytics.Instance.sendEventHit("Game", "AidBoost");

        OnBaseTriggerEnter();
    }
}
