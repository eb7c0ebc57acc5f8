/*
 * Moves the meteor along its up axis at m_Speed units per second and destroys it once x falls
 * below -20.
 */
using UnityEngine;

public class MeteorScript : MonoBehaviour 
{


	public float m_Speed = 10.0f;
	

	void Start () 
	{
	}
	

	void Update () {
		this.transform.Translate((transform.up * m_Speed) * Time.deltaTime);
		if (transform.position.x < -20.0f)
			Destroy(gameObject);
	}
	
}
