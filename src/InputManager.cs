/*
 * Polls mouse, touch and key state each frame and turns it into begin, update and end callbacks on
 * listeners grouped by priority. An action starts when it first appears in Actions, receives an
 * update every frame while it stays there, and ends on the first frame it is missing. Its last
 * position is kept in m_ActionPressed. Dispatch goes through the priority lists in enum order and
 * stops as soon as a listener invalidates the event. Generic events go through FireEvent, and a
 * listener that reports one queues it to be fired again on every later frame until no listener
 * reports it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputManager : MonoBehaviour {
	
	public enum Action {
		MOUSE_LEFT,
		MOUSE_RIGHT,
		ECHAP,
	}
	
	/// <summary>
	/// Enum order is dispatch order: CONSUMER is served first and PLAYER last.
	/// </summary>
	public enum Priority {
		CONSUMER,
		POPUP,
		MENU,
		GAME,
		DRAG_AND_DROP,
		WAREHOUSE_BUTTON,
		DRAG_SLIDE,
		WAREHOUSE,
		PLAYER,
	}
	
	struct ActionState {
		public Action m_Action;
		public Vector2 m_Position;
	}
	static InputManager m_Instance;
	
#region properties	
	public static InputManager Instance {
		get { return m_Instance; }
	}
	
	public bool HasGamePad
	{
		get
		{
			// True when at least one joystick name is reported.
			return (Input.GetJoystickNames().Length == 0) ? false : true;
		}
	}
#endregion

#region member ivars	
	/// <summary>
	/// SortedList keys on the enum value, so Values enumerates the lists from CONSUMER to PLAYER.
	/// </summary>
	SortedList<Priority, List<IEventListener> > m_Listeners = new SortedList<Priority, List<IEventListener>>();

	List<BaseEvent> m_ReportedEvent = new List<BaseEvent>();
	
	/// <summary>
	/// Actions currently held, with the position from the last frame they were seen; used to detect
	/// begin and end.
	/// </summary>
	Dictionary<Action, Vector2> m_ActionPressed = new Dictionary<Action, Vector2>();
	
	List<int> m_IdFingers = new List<int>();
#endregion
	
	void Awake() {
		// Only the first instance is kept as Instance; later ones neither replace it nor destroy
		// themselves.
		if (m_Instance == null)
			m_Instance = this;
	}
	
	void Start() {
	}
	
	void Update() {
		// Action events are handled before reported events are fired again.
		FireEvent();
		FireReportedEvent();
	}
	
	void FireReportedEvent()
	{
		// i is advanced only when the event stays, because RemoveAt shifts the next event into
		// slot i.
		for (int i = 0; i < m_ReportedEvent.Count;)
		{
			FireEvent(m_ReportedEvent[i]);
			if (!m_ReportedEvent[i].IsReported)
			{
				m_ReportedEvent.RemoveAt(i);
				continue;
			}
			++i;
		}
	}
	
	public void AddListener(IEventListener listener, Priority priority) {
		// The duplicate check covers only the same priority; one listener can sit in several
		// priority lists.
		if (m_Listeners.ContainsKey(priority))
		{
			if (m_Listeners[priority].Contains(listener))
			{
				return;
			}
			m_Listeners[priority].Add(listener);
		}
		else
		{
			m_Listeners.Add(priority, new List<IEventListener>{listener});
		}
	}
	
	/// <summary>
	/// Removes the listener from the first list, in priority order, that holds it, and from no
	/// other list.
	/// </summary>
	public void RemoveListener(IEventListener listener) {
		for (int i = 0; i < m_Listeners.Count;i++)
		{
			if (m_Listeners.Values[i].Contains(listener))
			{
				m_Listeners.Values[i].Remove(listener);
				return;
			}
		}
	}
	
	
	public void FireEvent(BaseEvent evt) {
		// Clears the report flag so the event stays queued only if a listener reports it again on
		// this pass.
		evt.IsReported = false;
		foreach (List<IEventListener> listenerList in m_Listeners.Values) {
			foreach (IEventListener listener in listenerList) {
				listener.OnEvent(evt);
				// Contains keeps an event that is fired again from the queue from being added a
				// second time.
				if (evt.IsReported && !m_ReportedEvent.Contains(evt))
				{
					m_ReportedEvent.Add(evt);
				}
				if (evt.IsReported || evt.isInvalidated)
				{
					break;
				}
			}
			if (evt.IsReported || evt.isInvalidated)
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Calls one listener directly, bypassing priority, and queues the event if that listener
	/// reports it.
	/// </summary>
	public void FireEvent(IEventListener objToCall, BaseEvent evt)
	{
		objToCall.OnEvent(evt);
		if (evt.IsReported)
		{
			m_ReportedEvent.Add(evt);
		}
	}

	void FireEvent () {
		List<KeyValuePair<Action, Vector2>> vectorActionsDown = Actions;
		
		foreach (var vectorActionDown in vectorActionsDown)
		{
			// A fresh event each frame, so invalidation never carries over from one frame to the
			// next.
			ActionEvent evt = new ActionEvent(vectorActionDown.Key, vectorActionDown.Value);
			//OnBegin
			if (!m_ActionPressed.ContainsKey(vectorActionDown.Key))
			{
				foreach (List<IEventListener> listenerList in m_Listeners.Values)
				{
					// The list is copied because a begin callback may add or remove listeners,
					// which would break iteration over the live list.
					foreach (IEventListener listener in listenerList.ToArray())
					{
						listener.OnEventBegin(evt);
						if (evt.isInvalidated)
						{
							break;
						}
					}
					if (evt.isInvalidated)
					{
						break;
					}
				}
				m_ActionPressed.Add(vectorActionDown.Key, vectorActionDown.Value);
				
			}

			// Begin and update share one event object, so the flag is cleared to let update run
			// through all listeners again.
			evt.isInvalidated = false;
			//OnUpdate
			foreach (List<IEventListener> listenerList in m_Listeners.Values)
			{
				foreach (IEventListener listener in listenerList)
				{
					listener.OnEventUpdate(evt);
					if (evt.isInvalidated)
					{
						break;
					}
				}
				if (evt.isInvalidated)
				{
					break;
				}
			}
			m_ActionPressed[vectorActionDown.Key] = vectorActionDown.Value;
		}
		// Ended keys are collected and removed afterwards because the dictionary cannot change
		// while it is enumerated.
		List<Action> listDelete = new List<Action>();
        foreach (var action in m_ActionPressed)
		{
			// if the action is still pressed, skip it
			if (vectorActionsDown.FindIndex(keyvalue => action.Key == keyvalue.Key) >= 0)
				continue;
			
			listDelete.Add(action.Key);
			// The end event carries the position recorded on the last frame the action was held.
			ActionEvent evt = new ActionEvent(action.Key, action.Value);
			foreach (List<IEventListener> listenerList in m_Listeners.Values) 
			{
				foreach (IEventListener listener in listenerList) 
				{
					listener.OnEventEnd(evt);
					if (evt.isInvalidated) {
						break;
					}
				}
				if (evt.isInvalidated)
				{
					break;
				}
			}
		}
		foreach(var ac in listDelete)
		{
			m_ActionPressed.Remove(ac);
		}
	}	
	
	/// <summary>
	/// Virtual so a subclass can supply other input; each read rebuilds the list from the current
	/// Input state.
	/// </summary>
	protected virtual List<KeyValuePair<Action, Vector2>> Actions {
		get {
			List<KeyValuePair<Action, Vector2>> actionDownList = new List<KeyValuePair<Action, Vector2>>();
			if (Application.isEditor) 
			{
				if (Input.GetMouseButton(0))
				{
					// ScreenToWorldPoint returns a Vector3 and its z is dropped when it becomes a
					// Vector2.
					actionDownList.Add(new KeyValuePair<Action, Vector2>(Action.MOUSE_LEFT, Camera.main.ScreenToWorldPoint(Input.mousePosition)));
				}
				if (Input.GetMouseButton(1))
				{
					actionDownList.Add(new KeyValuePair<Action, Vector2>(Action.MOUSE_RIGHT, Camera.main.ScreenToWorldPoint(Input.mousePosition)));
				}
				
			}
			if (Input.touchCount >= 1)
			{
				// The first touch maps to MOUSE_LEFT and a second touch to MOUSE_RIGHT.
				actionDownList.Add(new KeyValuePair<Action, Vector2>(Action.MOUSE_LEFT, Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position)));
				if (Input.touchCount >= 2) 
				{
					actionDownList.Add(new KeyValuePair<Action, Vector2>(Action.MOUSE_RIGHT, Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position)));
				}
			}
			if (Input.GetKey(KeyCode.Escape))
			{
				actionDownList.Add(new KeyValuePair<Action, Vector2>(Action.ECHAP, Vector2.zero));
			}
			if (Input.GetKey(KeyCode.K))
			{
				if (Player.Instance && Player.Instance.gameObject)
				{
					Player.Instance.Spaceship.Life = 0;
					Destroy(Player.Instance.gameObject);
				}
			}
			if(Input.GetKey(KeyCode.P))
			{
				CrystalPocket.Gold += 10;
			}
			if (Input.GetKey(KeyCode.Space) && Player.Instance)
			{
				Player.Instance.MultiplierSpeed += 0.15f;
			}
			if (Input.GetKey(KeyCode.L))
			{
				Player.Instance.Spaceship.Life = 100;
				Saver.CashShopData.Instance.m_IsAdsActive = false;
			}
			return actionDownList;
		}
	}
}
