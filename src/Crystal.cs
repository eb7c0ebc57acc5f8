/*
 * Gold crystal pickups dropped by spaceships. GetCrystalFrom spawns a random number of pooled
 * crystals on a ship and throws them downward. Each physics step, a crystal outside the Area
 * collider is returned to the pool, and one outside the battlefield that drifts away from x = 0 is
 * pushed back. Touching a player adds the crystal's score and returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Crystal : BaseScript
{
    public enum CrystalType
    {
        GOLD,
        RED,
        BLUE,
    }

    const float k_Speed = 2;

    public CrystalType m_CrystalType;

    public int m_Score;

    protected override void Init()
    {
        base.Init();
        gameObject.layer = LayerMask.NameToLayer("Crystal");
    }

    void FixedUpdate()
    {

        if (false == Area.Instance.collider2D.OverlapPoint(transform.position))
        {
            Pool.DestroyToPool(gameObject);
        }

        if (false == IsInBattlefield())
        {
            // Velocity and position share a sign when the crystal moves away from the center, so
            // each step adds 1 unit/s toward x = 0 until that stops.
            if (Mathf.Sign(rigidbody2D.velocity.x) == Mathf.Sign(transform.position.x))
                rigidbody2D.velocity += (transform.position.x < 0f ? 1 : -1) * Vector2.right;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Player tmpPlayer = collision.collider.gameObject.GetComponent<Player>();
        if (tmpPlayer == null)
            return;

        // S'interdit d'interagir avec les autres crystaux, pour limiter le spam d'animation, instantiate, particles, bruits
        gameObject.layer = LayerMask.NameToLayer("Default");

		if (m_CrystalType ==  CrystalType.GOLD)
        {
            // The gold count goes to the player that was hit, but the score goes to
            // Player.Instance.
            tmpPlayer.m_GoldCrystal++;
        }

        Player.Instance.m_Score += m_Score;
        Pool.DestroyToPool(gameObject);

        SoundManager.PlaySound("Sounds/gemPickUp", 1);
    }

    public static CrystalType GetCrystalTypeFrom( Spaceship spaceship )
    {
        return CrystalType.GOLD;
    }

    public static List<GameObject> GetCrystalFrom(Spaceship spaceship, float multiplier = 1, bool isNormalProb = false)
    {
        List<GameObject> newCrystals = new List<GameObject>();

        int Max =  (int)(spaceship.m_DropQuantity * multiplier * Player.Instance.m_GoldDropMultiplier);

        // Squaring the roll skews drops low: Max 10 with a roll of 0.6 gives 3.6, which rounds to
        // 4.
        int count = Mathf.RoundToInt(Mathf.Pow(Random.value, 2) * Max);

        if (isNormalProb)
        {
            // The integer Range excludes its top value, so Max 10 yields 3 to 10.
            count = Random.Range(Max / 3, Max+1);
        }

        for (int i = 0; i < count; i++)
        {
            GameObject newCrystal = Pool.Load("Prefabs/Crystals/GoldCrystal");

            newCrystal.transform.position = spaceship.transform.position + spaceship.GetRandomPointOnSpaceship();

            Pool.Init(newCrystal);

            newCrystal.rigidbody2D.velocity = (-Vector2.up + (Random.value - 0.5f) * Vector2.right).normalized * k_Speed;
            newCrystal.rigidbody2D.angularVelocity = ((Random.value - 0.5f) * 180);
            newCrystals.Add( newCrystal );
        }

        return newCrystals;
    }
}
