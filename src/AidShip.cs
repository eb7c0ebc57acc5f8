/*
 * When destroyed while visible and not during shutdown, spawns an aid boost prefab at the ship's
 * last position.
 */
using UnityEngine;

public class AidShip : Spaceship 
{
	protected override void Destroy ()
	{
		base.Destroy ();

		if (m_IsShuttingDown)
			return;

		if (!IsVisible())
			return;

		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/Boosts/Aid")) as GameObject;
		obj.transform.position = transform.position;
	}
}
