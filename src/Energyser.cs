/*
 * Enemy ship that drops an energy boost where it died when it is destroyed on screen outside
 * shutdown.
 */
using UnityEngine;

public class Energyser : Spaceship 
{
	#region detroy
	protected override void Destroy()
	{
		base.Destroy();
		if(m_IsShuttingDown)
		{
			return;
		}
		if(!IsVisible())
		{
			return;
		}

		GameObject energyBoostObj = Instantiate(Resources.Load<GameObject>("Prefabs/Boosts/EnergyBoost")) as GameObject;
		energyBoostObj.transform.position = transform.position;
	}
	#endregion
}
