/*
 * Gives one object its network identity. Awake collects the object's NetworkBehaviours, hands
 * itself to each one and hides the object until SetupNetworkIndentity marks it connected. Outgoing
 * messages are wrapped with the sender's index in that array and passed to
 * NetworkManager.singleton. Incoming NetworkData is unwrapped and sent on by that same index. A
 * reset hides the object, clears its state and the shared ID counter, and notifies each behaviour.
 */
using System;
using UnityEngine;

namespace GoogleNetwork
{
	[AddComponentMenu("GoogleNetwork/NetworkIdentity")]	
	public class NetworkIdentity : MonoBehaviour 
	{
		/// <summary>
		/// Shared by all identities. The first GetNextID call returns 1, and ResetNetworkIdentity
		/// sets the counter back to 0.
		/// </summary>
		private static int nextID = 0;
		
		public static int GetNextID()
		{
			
			nextID ++;			
			return nextID;
			
		}
		
		[Serializable]
		public struct NetworkBehaviourMessage
		{
			
			public int networkBehaviourID;
			public  object data;
			
			public NetworkBehaviourMessage(int networkBehaviourID , object data)
			{
				
				this.networkBehaviourID = networkBehaviourID;
				this.data = data;
				
			}
			
		}
		
		/// <summary>
		/// The order from GetComponents becomes the routing index, so both ends need the same
		/// component order.
		/// </summary>
		private NetworkBehaviour[] networkBehaviours;
		
		private int id = -1;
		private bool connected = false;
		private bool isLocalPlayer = false;
		private bool isServer = false;
		private string playerID = string.Empty; 
		
		public bool Connected()
		{
			
			return connected;
			
		}
		
		public bool IsLocalPlayer()
		{
			
			return isLocalPlayer;
			
		}
		
		public bool IsServer()
		{
			
			return isServer;
			
		}
		
		public int Id()
		{
			
			return id;
			
		}
		
		public string PlayerID()
		{
			
			return playerID;
			
		}		
		
		void Awake()
		{
			
			networkBehaviours = GetComponents<NetworkBehaviour>();
			
			foreach(NetworkBehaviour networkBehaviour in networkBehaviours)
			{
				
				networkBehaviour.SetupNetworkBehaviour(this);
				
			}
			
			/* If we haven't connected yet, deactivate.*/
			
			if(!Connected())
			{
				
				// Until setup, the object stays inactive.
				gameObject.SetActive(false);				
				
			}			
		}
		
		void OnEnable()
		{
			
			// Turning the object on without setup is undone with an error. SetupNetworkIndentity
			// sets connected before SetActive(true), so its own activation passes this check.
			if(!Connected())
			{
				
				Debug.LogError("Trying to set active NetworkIdentity without connection started!", this);
				gameObject.SetActive(false);
				
			}
			
		}
		
		/* Called on connection is started.*/
		
		public void SetupNetworkIndentity(string playerID , int localID , bool isLocalPlayer)
		{
			
			// This overload treats the object as not being the server.
			SetupNetworkIndentity(playerID, localID, isLocalPlayer, false);
			
		}
		
		public void SetupNetworkIndentity(string playerID , int localID , bool isLocalPlayer , bool isServer)
		{
			
			this.playerID = playerID;
			this.isLocalPlayer = isLocalPlayer;
			this.isServer = isServer;
			this.id = localID;
			
			this.connected = true;
			
			gameObject.SetActive(true);
			
		}
		
		/* Called on connection is reseted.*/
		
		public void ResetNetworkIdentity()
		{
			
			// The object is hidden first, then its state is cleared.
			gameObject.SetActive(false);
			
			isLocalPlayer = false;
			id = -1;
			connected = false;
			
			playerID = string.Empty;
			
			isServer = false;
			
			// This clears the counter for every identity, not just this one.
			nextID = 0;
			
			foreach(NetworkBehaviour networkBehaviour in networkBehaviours)
			{
				
				networkBehaviour.OnResetNetworkBehaviour();
				
			}
			
			
		}
		
		public void StartOnNetwork()
		{

			/*Called by NetworkBehaviour GameObject, on network start spawn.*/

			foreach(NetworkBehaviour networkBehaviour in networkBehaviours)
			{
				
				networkBehaviour.StartOnNetwork();
				
			}

		}




		/* Called to Network data is received.*/
		
		public void SetNetworkBehaviourData(NetworkData networkData)
		{
			
			// Rejects null data and any payload that is not a boxed NetworkBehaviourMessage.
			if(networkData == null || !(networkData.value is NetworkBehaviourMessage))
			{
				
				Debug.LogWarning("Received network data with unexpected format!", this);
				return;
				
			}
			
			NetworkBehaviourMessage networkMessage = (NetworkBehaviourMessage) networkData.value;
			
			// The index must fall inside networkBehaviours. Out-of-range and negative indexes are
			// dropped with a warning.
			if(networkBehaviours == null || networkMessage.networkBehaviourID < 0 || networkMessage.networkBehaviourID >= networkBehaviours.Length)
			{
				
				Debug.LogWarning("Received network data for unknown NetworkBehaviour!", this);
				return;
				
			}
			
			networkBehaviours[networkMessage.networkBehaviourID].OnReceiveNetworkData(networkMessage.data);
			
		}
		
		/* NetworkBeaviour send network message.*/
		
		public void SendNetworkMessage(NetworkBehaviour networkBehaviour , object message , bool reliable)
		{
			
			if(connected)
			{
				
				/* Sending this specific NetworkBehaviour.*/
				
				NetworkManager.singleton.SendNetworkMessage(this, new NetworkBehaviourMessage(Array.IndexOf(networkBehaviours , networkBehaviour) , message) , reliable);
				
			}
			else
			{
				
				Debug.LogWarning("NetworkBehaviour is not connected and not send messages in network!", this);
				
			}
			
		}

		


		public void DestroyOnNetwork()
		{
			
			// Only a connected identity asks the manager to destroy the object across the network.
			if(connected)
			{
				
				/* DestroyOnNetwork GameObject with networkBehaviour*/
				
				NetworkManager.singleton.DestroyGameObjectOnNetwork(this);
				
			}
			else
			{
				
				Debug.LogWarning("NetworkBehaviour is not connected and not to be destroyed in network!", this);
				
			}
		}
		
		public void OnDestroyInNetwork()
		{
			
			foreach(NetworkBehaviour networkBehaviour in networkBehaviours)
			{
				
				networkBehaviour.OnDestroyInNetwork();
				
			}
		}
		
	}
}
