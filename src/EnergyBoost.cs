/*
 * Energy pickup: on touching an object carrying a Player, it adds m_Energy to that object's
 * Spaceship and removes itself. It also counts m_EnergyBoost on Player.Instance, plays a sound,
 * logs an event and awards m_Score.
 */
using UnityEngine;

public class EnergyBoost : BaseBoost
{
    //public fields
    public float m_Energy = 15;

    //public methodes
    void OnTriggerEnter2D(Collider2D collider)
    {
        Player player = collider.GetComponent<Player>();
        if (!player)
            return;

        player.GetComponent<Spaceship>().AddEnergy(m_Energy);
        // Destruction happens at the end of the frame, so the lines below still run.
        Destroy(gameObject);

        Player.Instance.m_EnergyBoost++;
        SoundManager.PlaySound("Sounds/pickup");
        GoogleUniversalAnalytics.Instance.sendEventHit("Game", "EnergyBoost");

        OnBaseTriggerEnter();
    }
}
