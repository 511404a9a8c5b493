/*
 * Serializable envelope carrying a message's payload, sender, key and type.
 */
using System;

namespace GoogleNetwork
{
	[Serializable]
	public class NetworkData
	{
		public NetworkData(object value)
		{
			
			this.value = value;
			
		}
		
		public string playerID;
		public string key;
		public MessageType messageType;
		public object value;
		
	}
}
