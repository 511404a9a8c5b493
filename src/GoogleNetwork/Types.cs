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

	public enum NetworkState
	{
		Disconnected,
		Connected,
		WaintingForPlayers
	}

	/// <summary>
	/// The plain message comes first, so a NetworkData left at the default is a plain message.
	/// </summary>
	public enum MessageType
	{
		Message,
		InstantiateGO,
		DestroyGO,
		NetworkBehaviourMessage
	}
}
