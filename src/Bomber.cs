/*
 * A bomber whose max life grows with the stage and whose logo child spins at 72 degrees per
 * second. On a visible death it leaves a nuclear explosion.
 */
using UnityEngine;

public class Bomber : Spaceship
{
	private Transform m_RotatingLogo;

	protected override void Init ()
	{
		// Stage 3 adds 6 to max life, applied before base.Init runs.
		m_MaxLife += BattleField.Instance.m_CurrentStage * 2;

		base.Init ();

		m_RotatingLogo = transform.FindChild("NuclearLogo");
	}
    protected override void Destroy()
    {
        base.Destroy();

		if (m_IsShuttingDown)
			return;

		if (!IsVisible())
			return;

        GameObject explosion = Instantiate(Resources.Load<GameObject>("Prefabs/ExplosionNuclear")) as GameObject;
        explosion.transform.position = transform.position;
    }

	void Update()
	{
		m_RotatingLogo.transform.Rotate(new Vector3(0, 0, 360 * 0.2f) * Time.deltaTime);
	}
}
