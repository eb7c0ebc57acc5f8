/*
 * Special enemy whose destruction plays a pooled particle explosion. If the player's SimpleReactor
 * is still active, it swaps that reactor for a rainbow one and triggers a tutorial, music, a
 * counter and an analytics event.
 */
using UnityEngine;

public class NyanCat : Spaceship 
{
	protected override void Destroy()
	{
		// Removes itself from s_Spaceships directly instead of calling the base Destroy.
		s_Spaceships.Remove(this);
		if(m_IsShuttingDown)
		{
			return;
		}
		if(!IsVisible())
		{
			return;
		}

		GameObject NyanExplosion = Pool.Load("Prefabs/NyanCatExplosion");
		NyanExplosion.transform.parent = Area.Instance.transform;
		NyanExplosion.transform.position = transform.position;
		// Stop and Clear before Play restart a pooled system that may still hold particles.
		NyanExplosion.particleSystem.Stop();
		NyanExplosion.particleSystem.Clear();
		NyanExplosion.particleSystem.Play();
		Pool.Init(NyanExplosion);

		if(Player.Instance == null || Player.Instance.gameObject == null)
		{
			return;
		}
		GameObject Reactor = Player.Instance.transform.FindChild("SimpleReactor").gameObject;
		// The simple reactor is hidden below, so later kills stop here and the reward applies only
		// while it is active.
		if(!Reactor.activeSelf)
		{
			return;
		}
		GameObject currentReactor = Instantiate(Resources.Load<GameObject>("Prefabs/Reactors/Rainbow")) as GameObject;
		currentReactor.transform.parent = Player.Instance.transform;
		currentReactor.transform.position = Reactor.transform.position;
		NewItemGUI.Instance.TutoNyan();
		Reactor.SetActive(false);
		Player.Instance.m_TotalRainbowBoost++;
		MusicScript.Instance.PlayNyanCat();
		GoogleUniversalAnalytics.Instance.sendEventHit("Game", "NyanWing", "Destroyed",-1);
	}	
}
