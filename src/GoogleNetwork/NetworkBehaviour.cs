/*
 * Base class for networked components. It passes identity queries and sends through to the
 * NetworkIdentity on the same GameObject, which hands itself over through SetupNetworkBehaviour in
 * its own Awake. Members that use networkIdentity need that setup first. Virtual hooks let
 * subclasses react to received data, network destroy, reset and network start.
 */
using UnityEngine;

namespace GoogleNetwork
{
	[AddComponentMenu("GoogleNetwork/NetworkBehaviour")]
	[RequireComponent(typeof(NetworkIdentity))]
	public class NetworkBehaviour : MonoBehaviour 
	{

		private NetworkIdentity networkIdentity;		
		
		protected NetworkIdentity GetNetworkIdentity()
		{
			
			return networkIdentity;
			
		}
		
		public bool IsConnected()
		{
			
			return networkIdentity.Connected();
			
		}
		
		public bool IsLocalPlayer()
		{
			
			return networkIdentity.IsLocalPlayer();
			
		}
		
		public bool IsServer()
		{
			
			return networkIdentity.IsServer();
			
		}
		
		public int Id()
		{
			
			return networkIdentity.Id();
			
		}
		
		public string PlayerID()
		{
			
			return networkIdentity.PlayerID();
			
		}
		
		/* Must be setup by NetworkIdentity on Awake.*/
		
		public void SetupNetworkBehaviour(NetworkIdentity networkIdentity)
		{
			
			this.networkIdentity = networkIdentity;
			
		}
		
		/// <summary>
		/// The identity tags the message with this component's position among its
		/// NetworkBehaviours, and received data is routed by that position.
		/// </summary>
		protected void SendNetworkMessage(object message , bool reliable)
		{
			
			/* This specific NetworkBehaviour.*/
			
			networkIdentity.SendNetworkMessage(this, message, reliable);
			
		}
		
		protected void DestroyOnNetwork()
		{
			
			networkIdentity.DestroyOnNetwork();
			
		}
		
		/// <summary>
		/// By default received data is ignored, and subclasses override this to use it.
		/// </summary>
		public virtual void OnReceiveNetworkData(object data)
		{
			
		}
		
		public virtual void OnDestroyInNetwork()
		{
			
		}
		
		public virtual void OnResetNetworkBehaviour()
		{
			
		}

		public virtual void StartOnNetwork()
		{

		}
	}
}
