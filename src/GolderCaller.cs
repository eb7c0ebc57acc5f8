/*
 * Spinning ship that sinks under a constant downward force and is pushed up by hits. It removes
 * itself below y = -20, and a visible destruction calls for a speed ship and plays a crystal
 * sound.
 */
using UnityEngine;

public class GolderCaller : Spaceship 
{
	#region Vars
	public float m_ForceFall = 1f;
	#endregion

	#region methodes
	protected override void Init()
	{
		base.Init();
		rigidbody2D.AddTorque(100f);
	}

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

		BattleField.Instance.GenerateSpeedShip();
		SoundManager.PlaySound("Sounds/crystal_break", 1f);
	}
	#endregion

	#region FixUpdate
	public override void FixUpdate()
	{
		base.FixUpdate();
		rigidbody2D.AddForce(-Vector2.up*m_ForceFall);
		if(transform.position.y < -20f)
		{
			Destroy(gameObject);
		}
	}
	#endregion

	#region Life
	public override void Shoot (float damage)
	{
		base.Shoot(damage);
		// The upward push per hit is m_ForceFall * 0.1 * min(damage, 1) / fixedDeltaTime. With a
		// 0.02 step and damage of 1 or more, that is 5 times the fall force.
		rigidbody2D.AddForce(Vector2.up*m_ForceFall*0.1f*Mathf.Min(damage,1f)/Time.fixedDeltaTime);
	}
	#endregion
}
