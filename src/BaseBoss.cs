/*
 * Base for bosses. Each physics step checks the linked ship's life, and the first time it falls
 * below half, and again below a fifth, it starts a staggered burst of small explosions over the
 * hull. On a visible death it adds two or three big explosions.
 */
using UnityEngine;
using System.Collections;

public class BaseBoss : BaseScript
{
	public Spaceship m_Spaceship;

	private bool m_Explode50Percent;
	private bool m_Explode20Percent;
	
	protected override void Destroy ()
	{
		base.Destroy ();

		if (m_IsShuttingDown)
			return;

		if (!IsVisible())
			return;
		
		// Integer Random.Range excludes the maximum, so this yields 2 or 3.
		int nb = UnityEngine.Random.Range(2, 4);
		for(int i=0; i <nb; i++)
		{
			GameObject explosion = Pool.Load("Prefabs/BigExplosion");
			
			explosion.transform.parent = Area.Instance.transform;
			explosion.transform.position = transform.position + m_Spaceship.GetRandomPointOnSpaceship();
			
			// Stop, Clear and Play restart the pooled particle system, so leftover particles from
			// its last use are dropped.
			explosion.particleSystem.Stop();
			explosion.particleSystem.Clear();
			explosion.particleSystem.Play();
			
			Pool.Init(explosion);
		}
	}


	private void FixedUpdate ()
	{
		FixUpdate ();
	}

	protected virtual void FixUpdate ()
	{
		// Each flag lets its burst fire only once; a single hit taking life from 60% to 15% starts
		// both bursts in the same step.
		if (!m_Explode50Percent && m_Spaceship.Life < m_Spaceship.m_MaxLife * 0.5f)
		{
			m_Explode50Percent = true;
			MakeExplosions();
		}

		if (!m_Explode20Percent && m_Spaceship.Life < m_Spaceship.m_MaxLife * 0.2f)
		{
			m_Explode20Percent = true;
			MakeExplosions();
		}
	}


	public void MakeExplosions ()
	{
		StartCoroutine(MakeExplosionsCoroutine());
	}

	private IEnumerator MakeExplosionsCoroutine ()
	{
		// Makes 4 to 7 explosions, each followed by a random wait of up to half a second.
		int nb = Random.Range(4, 8);
		for(int i=0; i<nb; i++)
		{
			GameObject explosion = Pool.Load("Prefabs/Explosion2");
			
			explosion.transform.parent = Area.Instance.transform;
			explosion.transform.position = transform.position + m_Spaceship.GetRandomPointOnSpaceship();
			
			explosion.particleSystem.Stop();
			explosion.particleSystem.Clear();
			explosion.particleSystem.Play();
			
			Pool.Init(explosion);
			
			yield return new WaitForSeconds(Random.value * 0.5f);
		}
	}
}
