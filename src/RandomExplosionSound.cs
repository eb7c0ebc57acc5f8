/*
 * On initialisation plays one of nine explosion sounds, chosen at random.
 */
using UnityEngine;

public class RandomExplosionSound : BaseScript 
{
    public float m_Volume = 1;

    protected override void Init()
	{
		base.Init ();

		SoundManager.PlaySound("Sounds/Explosions/Boom" + Random.Range(1, 10), m_Volume);
	}
}
