/*
 * Declares one general event callback and three for an action's begin, update and end phases.
 */
using UnityEngine;

public interface IEventListener {
	void OnEvent(BaseEvent action);
	void OnEventBegin(ActionEvent action);
	void OnEventUpdate(ActionEvent action);
	void OnEventEnd(ActionEvent action);
}
