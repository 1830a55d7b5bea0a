using System;
using System.Collections.Generic;

/// <summary>
/// 360touch event manager singleton
/// @info: listeners are kept per event class, and an event reaches the listeners of its own class
/// </summary>
public class EventManager : Singleton<EventManager> {

	public delegate void EventDelegate<T>(T evt) where T : CustomEvent;

	private delegate void EventDelegate(CustomEvent evt);


	private Dictionary<Type, EventDelegate> _delegates = new Dictionary<Type, EventDelegate>();		//listeners per event class

	private Dictionary<Delegate, EventDelegate> _lookup = new Dictionary<Delegate, EventDelegate>();	//listener to the delegate that calls it


	public void AddListener<T>(EventDelegate<T> listener) where T : CustomEvent {

		//a listener is only added once
		if(_lookup.ContainsKey(listener)) {
			return;
		}

		EventDelegate internalDelegate = (evt) => listener((T)evt);
		_lookup[listener] = internalDelegate;

		EventDelegate current;
		_delegates.TryGetValue(typeof(T), out current);
		_delegates[typeof(T)] = current + internalDelegate;
	}

	public void RemoveListener<T>(EventDelegate<T> listener) where T : CustomEvent {

		EventDelegate internalDelegate;

		if(_lookup.TryGetValue(listener, out internalDelegate)) {
			_lookup.Remove(listener);
			_delegates[typeof(T)] -= internalDelegate;
		}
	}

	public void TriggerEvent(CustomEvent evt) {

		EventDelegate listeners;

		if(_delegates.TryGetValue(evt.GetType(), out listeners) && listeners != null) {
			listeners(evt);
		}
	}
}
