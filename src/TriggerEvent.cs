using UnityEngine;

/// <summary>
/// Named event that carries a parameter string and flags whether it marks a begin.
/// </summary>
public class TriggerEvent : BaseEvent {
	public TriggerEvent(string evt, string paramss, bool isBegin) {
		Event = evt;
		IsBegin = isBegin;
		Params = paramss;
	}
	
	public string Event {
		get;
		set;
	}
	
	public string Params{
		get;
		set;
	}
	
	public bool IsBegin {
		get;
		set;
	}
}
