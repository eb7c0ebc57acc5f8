/*
 * Nuclear blast that damages enemy ships touching it during one frame after a 0.5 s delay, counts
 * the kills, reports them to Player and analytics, and shows the count with two digit sprites.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class NuclearExplosion : BaseScript 
{
	int m_EnemyKilled;
	
	Bullet m_BulletNuclear;
	
	public float m_MaxDamage = 50;
	
	static Sprite[] m_Sprites = new Sprite[10];
	
	static GameObject m_Prefab;
	
	protected override void Init()
	{
		base.Init ();
		
		
		
		StartCoroutine(Hit());
		
		// The prefab and digit sprites are static and loaded once; the prefab path comes from the
		// localized "BomberKills" text.
		if (m_Prefab == null)
		{
			m_Prefab = Resources.Load<GameObject>(LanguageManager.Instance.GetTextValue("BomberKills"));
			for (int i= 0; i < 10; i++)
			{
				m_Sprites[i] = Resources.Load<Sprite>("Sprites/GUI/Numbers/" + i.ToString());
			}
		}
	}
	
	IEnumerator Hit()
	{
		yield return new WaitForSeconds(0.5f);
		// The collider is on for one frame only, so OnTriggerEnter2D counts each touching ship
		// during that window.
		collider2D.enabled = true;
		yield return new WaitForEndOfFrame();
		collider2D.enabled = false;
		
		Player.Instance.NuclearExplosion(m_EnemyKilled);
		GoogleUniversalAnalytics.Instance.sendEventHit("Game", "NuclearExplosion", "Kills", m_EnemyKilled);
		GameObject go = Instantiate(m_Prefab) as GameObject;
		go.transform.position = transform.position + Vector3.up + 2*Vector3.right;
		SpriteRenderer sr = go.transform.FindChild("First").gameObject.GetComponent<SpriteRenderer>();
		// Below 10 the tens sprite is hidden and Second shows the units; 23 shows 2 in First and 3
		// in Second.
		if (m_EnemyKilled < 10)
		{
			sr.enabled = false;
			sr = go.transform.FindChild("Second").gameObject.GetComponent<SpriteRenderer>();
			sr.sprite = m_Sprites[m_EnemyKilled];
		}
		else
		{
			sr.sprite = m_Sprites[m_EnemyKilled/10];
			sr = go.transform.FindChild("Second").gameObject.GetComponent<SpriteRenderer>();
			sr.sprite = m_Sprites[m_EnemyKilled%10];
		}
		
	}
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.collider2D.gameObject.layer != LayerMask.NameToLayer("EnemySpaceship"))
		{
			return;
		}
		Spaceship hitSpaceship = collision.collider2D.GetComponent<Spaceship>();
		if (!hitSpaceship)
			return;
		
		// Damage scales with stage: at stage 4, 50 * max(1, 2) = 100; at stages 1 and 2 it stays
		// 50.
		hitSpaceship.Shoot(m_MaxDamage * Mathf.Max(1,BattleField.Instance.m_CurrentStage * 0.5f));
		if (collision.collider2D.GetComponent<Spaceship>().Life <= 0)
		{
			++m_EnemyKilled;
		}		
	}
}
