/*
 * Stops a left-click that starts inside the gun shop's button rectangle from reaching
 * lower-priority input listeners. The script registers with the input manager at menu priority.
 * OnEventBegin tests the press position against the shop's rectangle and sets a flag. While that
 * flag is set, the matching update and end events are invalidated as well, and the end event
 * clears the flag.
 */
using UnityEngine;

public class ButtonBlockerGunShop : BaseScript
{
	private bool m_IsButtonClicked;
	
	protected override void Init ()
	{
		InputManager.Instance.AddListener(this, InputManager.Priority.MENU);
	}

	protected override void Destroy ()
	{
		base.Destroy ();
		InputManager.Instance.RemoveListener(this);
	}

	///给监的回调，监我了，传入事件
	public override void OnEventBegin (ActionEvent action)
	{
		base.OnEventBegin (action);
		if(!GunShop.Instance.enabled)
			return;
		
		if(action.Action != InputManager.Action.MOUSE_LEFT)
			return; //先处理单击事件
			
		//获得相机变换
		Vector3 pos = Camera.main.WorldToScreenPoint(action.Position);
		// Flips y from screen space (origin bottom-left) to the rectangle's top-left origin. For
		// example, with a screen height of 600, screen y 100 becomes 500.
		pos.y = Screen.height - pos.y;
		
		if(!GunShop.Instance.m_ButtonRect.Contains(pos))
		{
			return;
		}	
		
		m_IsButtonClicked = true;
		// Invalidating the event here, and in the two handlers below, keeps the whole press away
		// from listeners behind this one.
		action.Invalidate();
	}

	public override void OnEventUpdate (ActionEvent action)
	{
		base.OnEventUpdate (action);
		
		//处理单击事件
		if(!m_IsButtonClicked)
			return;
			
		if(action.Action != InputManager.Action.MOUSE_LEFT)
			return;
		
		action.Invalidate();
	}

	public override void OnEventEnd (ActionEvent action)
	{
		base.OnEventEnd (action);
		if(!m_IsButtonClicked)
			return;
		if(action.Action != InputManager.Action.MOUSE_LEFT)
			return;
		
		action.Invalidate();
		m_IsButtonClicked = false;
	}
}
