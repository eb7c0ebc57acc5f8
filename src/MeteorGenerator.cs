/*
 * Spawns a meteor prefab every m_PopTime seconds at a random point up to m_SizeEmitter units
 * either side along the emitter's right axis.
 */
using UnityEngine;

public class MeteorGenerator : BaseScript 
{
	
	float m_Time;
	
	public float m_SizeEmitter = 5;
	public float m_PopTime = 3;
	
	protected override void Init()
	{
		base.Init ();
	}
	
	void Update()
	{
		m_Time += Time.deltaTime;
		if (m_Time >= m_PopTime)
		{
			// Reset to zero, so any surplus time past m_PopTime is dropped.
			m_Time = 0;
			GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Background/Meteor")) as GameObject;
			go.transform.position = transform.position + transform.right * Random.Range(-1f,1f) * m_SizeEmitter;
		}
	}
	
}
