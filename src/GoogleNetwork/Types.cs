using System;
using UnityEngine;
using UnityEngine.Events;

namespace GoogleNetwork
{
	/// <summary>
	/// Concrete UnityEvent subclasses, so these events can be serialized and assigned in the
	/// inspector.
	/// </summary>
	[Serializable]
	public class NetworkMessageEvent : UnityEvent<NetworkData> {}

	[Serializable]
	public class StringEvent : UnityEvent<String> {}
	
	[Serializable]
	public class BoolEvent : UnityEvent<Boolean> {}

	[Serializable]
	public class NetworkStateEvent : UnityEvent<NetworkState> {}
}
