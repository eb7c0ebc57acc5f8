/*
 * Shows m_String as floating text. The text drifts in a random upward direction at one unit per
 * second, stays fully opaque for one second, then fades out and destroys its own object.
 */
using UnityEngine;
using System.Collections;

public class DamageCounter : BaseScript 
{
	public string m_String;
	private TextMesh m_TextMesh;
	private Vector3 m_Dir;
	private bool m_Moving = true;
	
	protected override void Init ()
	{
		base.Init ();
		m_TextMesh = GetComponent<TextMesh>();
		m_TextMesh.text = m_String;
		Color tempColor = m_TextMesh.color;
		tempColor.a = 1.0f;
		m_TextMesh.color = tempColor;
		
		StartCoroutine(ToDestroy());
		
		// Picks a direction between up minus half of right and up plus half of right. After
		// normalizing, it lies within about 26.6 degrees of up.
		m_Dir = Vector3.Lerp(transform.up - transform.right * 0.5f, transform.up + transform.right * 0.5f, Random.value);
		m_Dir.Normalize();
	}
	
	void Update()
	{
		if(m_Moving)
		{
			transform.position += m_Dir * Time.deltaTime;
		}
	}
	
	private IEnumerator ToDestroy()
	{
		yield return new WaitForSeconds(1.0f);
		Color tempColor = m_TextMesh.color;
		while(tempColor.a > 0.0f)
		{
			// Alpha falls by one per second, so the fade after the one-second hold takes about one
			// second.
			tempColor.a -= Time.deltaTime * 1.0f;
			m_TextMesh.color = tempColor;
			yield return new WaitForEndOfFrame();
		}
		GameObject.Destroy(this.gameObject);
	}
}
