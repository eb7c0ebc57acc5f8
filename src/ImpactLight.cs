/*
 * Pooled impact flash, blue for allies and red otherwise, that grows, spins and fades each frame
 * until it is invisible and goes back to the pool.
 */
using UnityEngine;

public class ImpactLight : BaseScript
{
	public bool m_IsAllyLight; 
	SpriteRenderer m_SpriteRenderer;
	
	protected override void Init()
	{
		base.Init ();
		// Scale and rotation are reset because a reused pooled object keeps the values from its
		// last fade.
		m_SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		gameObject.transform.localScale = Vector3.one;
		
		gameObject.transform.rotation = Quaternion.identity;
		
		if(m_IsAllyLight)
		{
			m_SpriteRenderer.color = Color.blue;
		}
		else
		{
			m_SpriteRenderer.color = Color.red;
		}
	}
	
	void Update()
	{
		gameObject.transform.localScale += Vector3.one * Time.deltaTime * 5;
		transform.Rotate(new Vector3(0,0,360) * Time.deltaTime);
		Color c = m_SpriteRenderer.color;
		// Alpha starts at 1 from Color.blue or Color.red, so at 5 per second the flash lasts about
		// 0.2 s.
		c.a -= Time.deltaTime * 5;
		m_SpriteRenderer.color = c;
		if (c.a <= 0)
		{
			Pool.DestroyToPool(gameObject);
		}
	}
}
