/*
 * Colours the parent gun's name label green when its price is affordable and yellow when it isn't,
 * starting from dark green.
 */
using UnityEngine;

public class GunName : BaseScript
{
	private Gun m_Gun;
	private TextMesh m_TextMesh;
	protected override void Init ()
	{
		base.Init ();
		m_Gun = gameObject.transform.parent.GetComponent<Gun>();
		m_TextMesh = GetComponent<TextMesh>();
		m_TextMesh.color = new Color(0f,0.5f,0f);
	}
	
	void FixedUpdate()
	{	
		m_TextMesh.color = m_Gun.m_Price.IsAffordable() ? (new Color(0f,1f,0f)) : (new Color(1f,1f,0f));
	}
}
