using UnityEngine;
using System;

#region CUSTOM EVENTS

/// <summary>
/// Events derive from this. Listeners register per subclass through AddListener&lt;T&gt;.
/// </summary>
[Serializable]
public class CustomEvent {

	//all events goes here (base class is empty on purpose)

	public CustomEvent() {}
}

#endregion
