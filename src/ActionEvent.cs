/*
 * Input event for one action, carrying either an axis value or a world position; the position
 * constructor leaves AxisValue at zero and the axis constructor leaves Position at zero.
 */
using UnityEngine;

public class ActionEvent : BaseEvent
{
	public ActionEvent(InputManager.Action action)
	{
		Action = action;
		AxisValue = 0;
	}
	
	public ActionEvent(InputManager.Action action, float axisValue)
	{
		Action = action;
		AxisValue = axisValue;
	}
	
	public ActionEvent(InputManager.Action action, Vector2 position)
	{
		Action = action;
		Position = position;
	}
	
	public InputManager.Action Action {
		get;
		set;
	}
	
	public float AxisValue {
		get;
		set;
	}
	
	public Vector2 Position {
		get;
		set;
	}
}
