/*
 * Base event with two flags: invalidating stops dispatch to later listeners, and reporting makes
 * InputManager queue the event to fire again.
 */
using UnityEngine;

public class BaseEvent
{
	bool m_IsInvalidated;

	bool m_IsReported;
	
	public void Invalidate()
	{
		m_IsInvalidated = true;
	}
	
	public void Report()
	{
		m_IsReported = true;
	}
	
	public bool isInvalidated {
		get {
			return m_IsInvalidated;
		}
		
		set {
			m_IsInvalidated = value;
		}
	}
	
	public bool IsReported {
		get {
			return m_IsReported;
		}
		set {
			m_IsReported = value;
		}
	}
}
