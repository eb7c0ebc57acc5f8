/*
 * Creates a text label under m_Gun and keeps it showing the gun's combined level. The level is
 * recomputed every physics step.
 */
using UnityEngine;

public class GunLevelInfo : BaseScript
{
	public GameObject 	m_GunLevelInfo;
	public Gun 			m_Gun;
	private int m_CurrentLevel;
	
	protected override void Init ()
	{
		base.Init ();
		
		m_GunLevelInfo = Instantiate(Resources.Load<GameObject>("Prefabs/Warehouse/GunLevelInfo")) as GameObject;
		m_GunLevelInfo.transform.parent = m_Gun.transform;
		m_GunLevelInfo.transform.localPosition = new Vector3(0, -0.3f,0);
		
		UpdateLevelInfo();
	}
	
	public void UpdateLevelInfo()
	{
		// The level is 1 plus each tree's level above 1. For example, trees at levels 2 and 3 give
		// 1+1+2=4.
		int totalCurrentLevel = 1;
		
		foreach(UpgradeTree ut in m_Gun.m_UpgradeTrees)
		{
			totalCurrentLevel += ut.CurrentUpgrade() - 1; 
		}
		
		// Skips the text update when nothing changed. m_CurrentLevel starts at 0, so the first
		// call writes the text unless the total is 0.
		if(totalCurrentLevel == m_CurrentLevel)
		{
			return;
		}
		
		m_CurrentLevel = totalCurrentLevel;
		
		m_GunLevelInfo.GetComponent<TextMesh>().text = m_CurrentLevel.ToString();
	}
	
	public void FixedUpdate()
	{
		UpdateLevelInfo();
	}
}
