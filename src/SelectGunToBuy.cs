/*
 * Lets the player pick a gun in the warehouse by tapping it. A left press over the nearest gun
 * collider arms selection, and later updates are invalidated while it lasts. A release still over
 * that collider, with no popup open, moves the gun under UpgradeShootTest and switches from the
 * warehouse to that view.
 */
using UnityEngine;

public class SelectGunToBuy : BaseScript
{
    bool m_IsSelecting = false;

    protected override void Init()
    {
        base.Init();

        InputManager.Instance.AddListener(this, InputManager.Priority.DRAG_AND_DROP);

    }

    protected override void Destroy()
    {
        base.Destroy();

        InputManager.Instance.RemoveListener(this);
    }

    public override void OnEventBegin(ActionEvent action)
    {
        base.OnEventBegin(action);

        if (!Warehouse.Instance.m_WarehouseActivated)
        {
            return;
        }
        else if (action.Action != InputManager.Action.MOUSE_LEFT)
        {
            return;
        }

        // Only colliders on the Gun layer count. When several overlap the point, the one whose
        // transform is closest wins. Example: guns 0.3 and 0.8 units away give the 0.3 one, so
        // only that gun's instance arms.
        Collider2D[] hits = Physics2D.OverlapPointAll(action.Position, 1 << LayerMask.NameToLayer("Gun"));
        float minDist = float.MaxValue;
        Collider2D selectedCollider =null;
        foreach(Collider2D c in hits)
        {
            float d = (action.Position - (Vector2)c.transform.position).magnitude;
            if(d < minDist)
            {
                minDist = d;
                selectedCollider = c;
            }
          
        }

        if (selectedCollider == null)
        {
            return;
        }

        // Each instance proceeds only if it owns the winning collider and the point lies inside
        // it.
        if (collider2D != selectedCollider || !collider2D.OverlapPoint(action.Position))
        {
            return;
        }

        m_IsSelecting = true;

        action.Invalidate();
       
    }

    public override void OnEventUpdate(ActionEvent action)
    {
        base.OnEventUpdate(action);


        if (action.Action != InputManager.Action.MOUSE_LEFT|| !m_IsSelecting)
        {
            return;
        }
        action.Invalidate();
    }

    public override void OnEventEnd(ActionEvent action)
    {
        base.OnEventEnd(action);


        if (action.Action != InputManager.Action.MOUSE_LEFT || !m_IsSelecting)
        {
            return;
        }

        action.Invalidate();
        // Selection ends on any left release, even when the checks below stop the switch.
        m_IsSelecting = false;

        if (!collider2D.OverlapPoint(action.Position))
        {
            return;
        }

        if (PopupGUI.Instance)
        {
            return;
        }
        

        transform.parent = UpgradeShootTest.Instance.transform;

        UpgradeShootTest.Instance.m_IsUpgrade = false;

        Warehouse.Instance.Deactivate();
        UpgradeShootTest.Instance.Activate();

        if (GunShop.Instance.m_TutoArrow)
        {
            Destroy(GunShop.Instance.m_TutoArrow);
        }

    }
}
