/*
 * The golden bonus ship a GolderCaller calls in. It flies straight down across the field and
 * leaves below it; m_IsAlive holds while one lives, so the stage waits for it.
 */
using UnityEngine;

public class SpeedShip : Spaceship
{
    public static bool m_IsAlive = false;

    protected override void AwakeSpaceship()
    {
        base.AwakeSpaceship();
        m_IsAlive = true;
    }

    protected override void Destroy()
    {
        base.Destroy();
        m_IsAlive = false;
    }

    public override void FixUpdate()
    {
        Force = -Vector2.up * m_Speed;
        base.FixUpdate();
        if (transform.position.y < -20f)
        {
            Destroy(gameObject);
        }
    }
}
