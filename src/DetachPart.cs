/*
 * Breaks a piece off a spaceship once the ship's life falls to a threshold, releasing the first
 * child of this object's SpaceshipPart and pushing the part sideways.
 */
using UnityEngine;

public class DetachPart : BaseScript 
{
	#region Vars
	public Spaceship m_Spaceship;
	public int m_LifeToActivate = 20;
	public float m_ForceDetach = 5f;
	#endregion

	private void Start()
	{
		if(BattleField.Instance.m_IsSurvivalMode)
		{
			// In survival mode the threshold grows by a power of 20: the default 20 becomes 400 at
			// level 1.
			m_LifeToActivate*=(int)Mathf.Pow(20f,BattleField.Instance.m_SurvivalLvl);
		}
	}

	private void Update()
	{
		if(m_Spaceship.Life <= m_LifeToActivate)
		{
			Detach();
			// Removing this component makes the detach run only once.
			Destroy(this);
		}
	}

	public void Detach()
	{
		SpaceshipPart part = GetComponent<SpaceshipPart>();
		if(part == null || part.transform.childCount == 0)
		{
			return;
		}
		Transform tDetach = part.transform.GetChild(0);
		tDetach.parent = transform.parent;
		tDetach.gameObject.SetActive(true);

		// The sign of the x offset from the ship picks the push. A positive or zero offset gives
		// -transform.right times m_ForceDetach, and a negative one gives +transform.right.
		Vector2 vForceDetach = Mathf.Sign((transform.position-m_Spaceship.transform.position).x)*-transform.right*m_ForceDetach;
		part.Detach(vForceDetach);
	}
}
