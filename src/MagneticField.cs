/*
 * Acts as a circular trigger zone. It halves the speed of bullets entering it and restores it when
 * they leave. Each physics step it turns other objects inside that head toward its centre so they
 * veer away, turning harder nearer the centre. The world radius is cached once from the circle
 * collider's radius times the x scale.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Game/MagneticField")]
public class MagneticField : BaseScript 
{
	#region Members
	public float m_Ratio = 300.0f;
	private float m_Radius;
	#endregion
	#region Unity Methods
	protected override void Init ()
	{
		base.Init ();
		m_Radius = GetComponent<CircleCollider2D>().radius * transform.lossyScale.x;
	}
	#endregion
	#region Methods
	public void Deactivate()
	{
		collider2D.enabled = false;
	}
	public void Activate()
	{
		collider2D.enabled = true;
	}
	#endregion
	#region Collisions Methods
	void OnTriggerEnter2D(Collider2D collider)
	{
		Bullet bullet = collider.GetComponent<Bullet>();
		if (bullet)
		{
			// Ally bullets get their ally multiplier in both enter and exit, so leaving restores
			// exactly OldSpeed times that factor.
			bullet.m_Speed = bullet.OldSpeed * 0.5f * (bullet.m_IsAllyBullet ? bullet.m_SpeedMultIfAlly : 1.0f);
		}
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		Bullet bullet = collider.GetComponent<Bullet>();
		if (bullet)
		{
			bullet.m_Speed = bullet.OldSpeed * (bullet.m_IsAllyBullet ? bullet.m_SpeedMultIfAlly : 1.0f);
		}
	}
	
	void OnTriggerStay2D(Collider2D collider)
	{
		LightBullet lb = collider.gameObject.GetComponent<LightBullet>();
		if (lb)
			return;
		
		float distance = (collider.transform.position - transform.position).magnitude;

		Vector2 goal = (-collider.transform.position + transform.position).normalized;

		float dot = Vector2.Dot(collider.transform.up, goal);
		// Objects whose up vector points away from or square to the centre are left alone.
		if (dot < float.Epsilon)
			return;

		Vector2 perpendicular = new Vector2(goal.y, -goal.x);
		// The sign picks the rotation that turns the object's up further from the centre
		// direction, on whichever side it already lies.
		float sign = -Mathf.Sign(Vector2.Dot(collider.transform.up, perpendicular));

		// The factor is 0 at the edge and 1 at 75% of the radius, and grows past 1 further in.
		// Example: radius 4 and distance 2 give 1 + 1 = 2. Times the ratio of 300, that is 600
		// degrees per second.
		float angle = 1.0f - (distance - (m_Radius * 0.75f)) / (m_Radius * 0.25f);
		angle *= m_Ratio;

		collider.transform.Rotate(new Vector3(0, 0, sign) * Time.fixedDeltaTime * angle);
		if (m_Ratio < 300.0f)
		{
			collider.enabled = false;
			collider.enabled = true;
		}
	}
	#endregion
}
