/*
 * Swallows left-mouse presses that land on the Inventory's button rectangle while the Inventory is
 * enabled. A hit on press sets m_IsButtonClicked, and that press's update and release events are
 * then invalidated too, until the release clears the flag.
 */
using UnityEngine;

public class ButtonBlocker : BaseScript 
{
	private bool m_IsButtonClicked;
	
	protected override void Init() {
		base.Init();
		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
	}
	
	protected override void Destroy() {
		base.Destroy();
		InputManager.Instance.RemoveListener(this);
	}
	
	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin(action);
		if(!Inventory.Instance.enabled){ return; }
		if(action.Action != InputManager.Action.MOUSE_LEFT){ return; }
		
		Vector3 p = Camera.main.WorldToScreenPoint(action.Position);
		// WorldToScreenPoint measures y from the bottom of the screen, while GUI rects measure
		// from the top, so y is flipped before the rect test.
		p.y = Screen.height - p.y;
		
		if(!Inventory.Instance.m_ButtonRect.Contains(p))
		{ return; }
		
		m_IsButtonClicked = true;
		
		action.Invalidate();
    }

    public override void OnEventUpdate(ActionEvent action)
    {
		base.OnEventUpdate(action);
		if(!m_IsButtonClicked || action.Action != InputManager.Action.MOUSE_LEFT){ return; }
		
		action.Invalidate();
    }

    public override void OnEventEnd(ActionEvent action)
    {
		base.OnEventEnd(action);
		if(!m_IsButtonClicked || action.Action != InputManager.Action.MOUSE_LEFT){ return; }		
		action.Invalidate();
		
		m_IsButtonClicked = false;
    }
}
