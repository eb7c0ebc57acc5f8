/*
 * Temporary listener that swallows all action input for 0.25 s after it wakes, then destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class InputConsumer : BaseScript 
{
	void Awake()
	{
		// CONSUMER is the lowest Priority value, so this listener is dispatched before every other
		// one and its Invalidate stops each begin, update and end event.
		InputManager.Instance.AddListener(this, InputManager.Priority.CONSUMER);
		StartCoroutine(Wait());
	}
	
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.25f);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Unregisters so the manager no longer calls a destroyed listener.
	/// </summary>
	protected override void Destroy()
	{
		base.Destroy();
		InputManager.Instance.RemoveListener(this);
	}
	
	public override void OnEventBegin(ActionEvent action)
	{
		base.OnEventBegin(action);
		action.Invalidate();
	}

	public override void OnEventUpdate(ActionEvent action)
	{
		base.OnEventUpdate(action);
		action.Invalidate();
	}
	
	public override void OnEventEnd(ActionEvent action)
	{
		base.OnEventEnd(action);
		action.Invalidate();
	}
}
