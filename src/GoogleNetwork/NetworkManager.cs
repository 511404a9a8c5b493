/*
 * Wraps Google Play Games real-time multiplayer in one persistent component that signs in, creates
 * or leaves rooms, and mirrors networked objects across participants. Outgoing spawns, destroys
 * and per-object messages are packed into a NetworkData, serialized and broadcast to every
 * participant. For spawns and destroys, the sender then applies the same change locally through
 * the same path the receivers use. Incoming bytes arrive through the listener callbacks, are
 * deserialized and dispatched by message type. Every NetworkIdentity is recorded in
 * clientsGameObjects under its owner's participant id, and destroy and message routing search that
 * map. Connecting to a room decides host status, and the host then registers the scene's objects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System;

namespace GoogleNetwork
{

    [AddComponentMenu("GoogleNetwork/NetworkManager")]
    public class NetworkManager : MonoBehaviour, RealTimeMultiplayerListener
    {
        #region Singleton
        /// <summary>
        /// Set by the first instance's Awake; the static properties below read it and fall back to
        /// default values while it is null.
        /// </summary>
        public static NetworkManager singleton = null;
        #endregion

        #region Private variables
        /// <summary>
        /// Becomes true only when OnRoomConnected finds the local participant at index 0 of the
        /// connected list; cleared on leaving the room or on a failed connection.
        /// </summary>
        private bool isHost = false;

        [SerializeField]
        private bool debug = false;
        [SerializeField]
        private bool autoSignIn = false;
        private NetworkState networkState = NetworkState.Disconnected;
        /// <summary>
        /// Stays "-1" until a room connects, then holds the participant id at index 0 of the
        /// connected list. OnPeersDisconnected compares leaving ids against it to detect the host
        /// leaving.
        /// </summary>
        private string serverID = "-1";
        private string clientID = "-1";

        /// <summary>
        /// The index in this list is the prefabID sent in spawn messages, so every peer needs the
        /// same prefabs in the same order for an index to pick the same prefab.
        /// </summary>
        [SerializeField]
        private List<GameObject> registeredNetObjects = new List<GameObject>();
        /// <summary>
        /// Maps an owner participant id to the identities it owns. Entries are added on peer
        /// connect, room connect and every spawn, removed on destroy, and the whole map is cleared
        /// on leaving the room.
        /// </summary>
        private Dictionary<string, List<NetworkIdentity>> clientsGameObjects = new Dictionary<string, List<NetworkIdentity>>();

        #region Events
        [SerializeField]
        private BoolEvent onSignInCallback;
        [SerializeField]
        private NetworkStateEvent onChangeState;

        [SerializeField]
        private BoolEvent onRoomConnectionCallback;
        [SerializeField]
        private StringEvent onPeerConnected;
        [SerializeField]
        private StringEvent onPeerDisconnected;
        [SerializeField]
        private NetworkMessageEvent onReceiveMessage;

        [SerializeField]
        private UnityEvent onEnterRoom;
        [SerializeField]
        private UnityEvent onLeftRoom;
        [SerializeField]
        private UnityEvent onHostLeftRoom;
        #endregion

        /// <summary>
        /// Stops OnRoomSetupProgress from opening the waiting room UI more than once per setup;
        /// OnRoomConnected resets it.
        /// </summary>
        private bool showingWaitingRoom = false;
        #endregion

        #region Static variables
        /// <summary>
        /// These static accessors let other code read the manager without holding a reference; with
        /// no singleton they report Disconnected, not host, and "-1" ids.
        /// </summary>
        public static NetworkState GetNetworkState
        {
            get
            {
                if (singleton != null)
                {
                    return singleton.networkState;
                }
                return NetworkState.Disconnected;
            }
        }
        public static bool IsHost
        {
            get
            {
                if (singleton != null)
                {
                    return singleton.isHost;
                }
                return false;
            }
        }
        public static string ServerID
        {
            get
            {
                if (singleton != null)
                {
                    return singleton.serverID;
                }
                return "-1";
            }
        }
        public static string ClientID
        {
            get
            {
                if (singleton != null)
                {
                    return singleton.clientID;
                }
                return "-1";
            }
        }
        #endregion

        /// <summary>
        /// Keeps the stored state and the onChangeState listeners in step. OnRoomSetupProgress
        /// writes the field and invokes the event directly instead of calling this.
        /// </summary>
        private void SetNetworkState(NetworkState networkState)
        {
            this.networkState = networkState;
            this.onChangeState.Invoke(networkState);
        }

        /// <summary>
        /// The first instance becomes the singleton and survives scene loads. A later instance
        /// destroys only this component, so its GameObject remains.
        /// </summary>
        private void Awake()
        {
            if (singleton != null)
            {
                Debug.LogWarning("The game contains two NetworkManager. The second was destroyed.", this.gameObject);
                Destroy(this);
            }
            else
            {
                singleton = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// The platform is configured with default builder settings and activated before the
        /// optional sign-in, so sign-in always runs against an active platform.
        /// </summary>
        private void Start()
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = debug;
            PlayGamesPlatform.Activate();

            if (autoSignIn)
            {
                SignGoogle();
            }
        }

        #region SignManagement        
        public void SignGoogle(Action<bool> action = null)
        {
            // The result goes to the inspector event first and then to the optional callback, on
            // whatever call the platform's Authenticate makes.
            Social.localUser.Authenticate((success) =>
            {
                Debug.Log("Sign success: " + success);
                this.onSignInCallback.Invoke(success);

                if (action != null)
                {
                    action(success);
                }
            });
        }

        public void SignoutGoogle()
        {
            PlayGamesPlatform.Instance.SignOut();
            Debug.Log("SignOut initialized");
        }
        #endregion

        #region Room management
        /// <summary>
        /// Passes this manager as listener, so setup progress, connection and messages for the room
        /// arrive at the RealTimeMultiplayerListener methods below.
        /// </summary>
        public void CreateQuickGame(int MinOpponents = 1, int MaxOpponents = 1, int GameVariant = 0)
        {
            PlayGamesPlatform.Instance.RealTime.CreateQuickGame((uint)MinOpponents, (uint)MaxOpponents, (uint)GameVariant, this);
            Debug.Log("Creating quick game...");
        }

        /// <summary>
        /// Uses the single count as both minimum and maximum and always requests variant 0.
        /// </summary>
        public void CreateQuickGame(int Opponents = 1)
        {
            PlayGamesPlatform.Instance.RealTime.CreateQuickGame((uint)Opponents, (uint)Opponents, 0, this);
            Debug.Log("Creating quick game...");
        }

        public void CreateGameWithInvitationScreen(int MinOpponents = 1, int MaxOpponents = 1, int GameVariant = 0)
        {
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen((uint)MinOpponents, (uint)MaxOpponents, (uint)GameVariant, this);
            Debug.Log("Creating game with invitation screen...");
        }

        public void CreateGameWithInvitationScreen(int Opponents = 1)
        {
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen((uint)Opponents, (uint)Opponents, 0, this);
            Debug.Log("Creating game with invitation screen...");
        }

        /// <summary>
        /// Leaving is only requested while a room is connected; the cleanup happens later in
        /// OnLeftRoom.
        /// </summary>
        public void LeaveTheRoom()
        {
            if (!PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
            {
                Debug.LogWarning("Need is in room to call this");
                return;
            }

            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
            Debug.Log("Leaving the room...");
        }
        #endregion

        #region NetworkMessage
        /// <summary>
        /// Uses reliable delivery by default.
        /// </summary>
        public void SendNetworkMessage(object message)
        {
            SendNetworkMessage(message, true);
        }
        /// <summary>
        /// Only the sender's participant id is stamped; no key is set, so
        /// ReceiveMessageOnNetworkBehaviour cannot match such a message to an identity.
        /// </summary>
        public void SendNetworkMessage(object message, bool reliable)
        {
            if (!GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
            {
                Debug.LogWarning("Need is in room to call this");
                return;
            }

            NetworkData networkData = new NetworkData(message);
            networkData.playerID = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;

            byte[] byteData = Serializer.Serialize(networkData);
            GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, byteData);
        }

        /// <summary>
        /// Stamps the identity's owner id rather than the local id, and its id as key, so each
        /// receiver looks in that owner's list for the identity whose Id matches the key.
        /// </summary>
        public void SendNetworkMessage(NetworkIdentity networkIdentity, object message, bool reliable)
        {
            if (!GooglePlayGames.PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
            {
                Debug.LogWarning("Need is in room to call this");
                return;
            }

            NetworkData networkData = new NetworkData(message);
            networkData.playerID = networkIdentity.PlayerID();
            networkData.messageType = MessageType.NetworkBehaviourMessage;
            networkData.key = networkIdentity.Id().ToString();

            byte[] byteData = Serializer.Serialize(networkData);
            GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, byteData);
        }
        #endregion

        #region GameObjectManagement
        /// <summary>
        /// prefabID is an index into registeredNetObjects, or into the scene enumeration when
        /// objectIsInScene is true. netoworkIdentityID is the network id the created identity
        /// receives.
        /// </summary>
        [Serializable]
        public struct SpawnMessage
        {
            public int netoworkIdentityID;
            public int prefabID;
            public VectorSerializable position;
            public VectorSerializable rotation;
            public VectorSerializable scale;

            public bool objectIsInScene;

            public SpawnMessage(int prefabID, int networkIdentityID, Vector3 position, Quaternion rotation, Vector3 scale, bool objectIsInScene)
            {
                this.netoworkIdentityID = networkIdentityID;
                this.prefabID = prefabID;
                this.position = position;
                this.scale = scale;
                this.rotation = rotation;
                this.objectIsInScene = objectIsInScene;
            }
        }

        /// <summary>
        /// Spawns at the prefab asset's own position, rotation and local scale.
        /// </summary>
        public void SpawnOnNetwork(GameObject prefab)
        {
            SpawnOnNetwork(prefab, prefab.transform.position, prefab.transform.rotation, prefab.transform.localScale);
        }

        /// <summary>
        /// IndexOf gives -1 for an unregistered prefab, but canSpawn then stays false and nothing
        /// is sent. A registered prefab is broadcast reliably and then built locally with the same
        /// message, so every copy gets the same network id and owner.
        /// </summary>
        public void SpawnOnNetwork(GameObject prefab, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            int prefabID = registeredNetObjects.IndexOf(prefab);

            bool canSpawn = false;

            foreach (GameObject registeredGO in registeredNetObjects)
            {
                if (prefab == registeredGO)
                    canSpawn = true;
            }
            if (canSpawn)
            {
                // Setting objectIsInScene to false makes every receiver instantiate from its
                // prefab list instead of searching the scene.
                SpawnMessage spawnMessage = new SpawnMessage(prefabID, NetworkIdentity.GetNextID(), position, rotation, scale, false);

                NetworkData networkData = new NetworkData(spawnMessage);
                networkData.messageType = MessageType.InstantiateGO;
                networkData.playerID = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;

                byte[] byteData = Serializer.Serialize(networkData);
                GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, byteData);

                InstantiateNetworkGameObject(networkData);
            }
            else
            {
                Debug.LogWarning("Prefab is not registered on NetworkManager");
            }
        }

        /// <summary>
        /// Shared by local spawns and received InstantiateGO messages. For scene objects, prefabID
        /// is a position in GetAllNetworkIdentityInScene's order: if a scene holds three
        /// identities, prefabID 2 picks the third one found. This lines up across peers only when
        /// they load the same scenes with the same hierarchy.
        /// </summary>
        private void InstantiateNetworkGameObject(NetworkData networkData)
        {
            string playerID = networkData.playerID;

            SpawnMessage message = (SpawnMessage)networkData.value;
            int prefabID = message.prefabID;

            GameObject networkGO = null;

            if (message.objectIsInScene) //Check and get object from scene
            {
                List<NetworkIdentity> networkGameObjects = GetAllNetworkIdentityInScene();

                foreach (NetworkIdentity netIdentity in networkGameObjects)
                {
                    // IndexOf returns the first position of the identity, which equals the loop
                    // position because each component appears once in the list.
                    if (networkGameObjects.IndexOf(netIdentity) == prefabID)
                    {
                        networkGO = netIdentity.gameObject;
                    }
                }

                if (networkGO == null)
                {
                    Debug.LogError("Missing GameObject in scene!");
                    return;
                }
            }
            else //Instantiate object from prefab list                
            {
                foreach (GameObject registeredPrefab in registeredNetObjects)
                {
                    if (registeredNetObjects.IndexOf(registeredPrefab) == prefabID)
                    {
                        // The rotation and position come from the message; scale is applied
                        // afterwards because Instantiate takes no scale.
                        networkGO = Instantiate(registeredPrefab, message.position, message.rotation);
                        networkGO.transform.localScale = message.scale;
                    }
                }

                if (networkGO == null)
                {
                    Debug.LogError("Prefab ID dont exist in registered prefab list.");
                    return;
                }
            }

            // The chosen object must carry a NetworkIdentity on its root. Scene objects are
            // flagged as server-owned through objectIsInScene.
            InitializeNetworkIdentity(networkGO.GetComponent<NetworkIdentity>(), playerID, message.netoworkIdentityID, message.objectIsInScene);
        }

        /// <summary>
        /// An identity is local when its owner id equals this device's participant id. It is added
        /// to the owner's list before setup, and SetupNetworkIndentity runs before StartOnNetwork,
        /// so behaviours already see their ids when they start.
        /// </summary>
        private void InitializeNetworkIdentity(NetworkIdentity networkIdentity, string playerID, int networkIdentityID, bool isServer)
        {
            bool isLocalPlayer = (GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId.Equals(playerID));

            if (!clientsGameObjects.ContainsKey(playerID))
            {
                clientsGameObjects.Add(playerID, new List<NetworkIdentity>() { networkIdentity });
            }
            else
            {
                clientsGameObjects[playerID].Add(networkIdentity);
            }

            networkIdentity.SetupNetworkIndentity(playerID, networkIdentityID, isLocalPlayer, isServer);
            networkIdentity.StartOnNetwork();
        }

        /// <summary>
        /// Runs only on the host. Each scene identity gets a new network id, and its scene index is
        /// sent as prefabID with objectIsInScene true. It is registered under serverID, which on
        /// the host equals the self id stamped into the message.
        /// </summary>
        private void FindAndInitializeAllServerNetworkIndentities()
        {
            List<NetworkIdentity> networkGameObjects = GetAllNetworkIdentityInScene();

            foreach (NetworkIdentity netIdentity in networkGameObjects)
            {
                GameObject go = netIdentity.gameObject;
                // Uses lossyScale here, while prefab spawns send localScale.
                SpawnMessage spawnMessage = new SpawnMessage(networkGameObjects.IndexOf(netIdentity), NetworkIdentity.GetNextID(), go.transform.position, go.transform.rotation, go.transform.lossyScale, true);

                NetworkData networkData = new NetworkData(spawnMessage);
                networkData.messageType = MessageType.InstantiateGO;
                networkData.playerID = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;

                byte[] byteData = Serializer.Serialize(networkData);
                GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, byteData);

                InitializeNetworkIdentity(netIdentity, serverID, spawnMessage.netoworkIdentityID, true);
            }
        }

        /// <summary>
        /// Walks every loaded scene, its root objects and their children, inactive ones included.
        /// Identities therefore come in scene order, then root order, then hierarchy order, and
        /// that order gives the scene indices.
        /// </summary>
        private List<NetworkIdentity> GetAllNetworkIdentityInScene()
        {
            List<NetworkIdentity> networkIdentities = new List<NetworkIdentity>();

            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                var scene = SceneManager.GetSceneAt(i);

                if (scene.isLoaded)
                {
                    var rootGameObjects = scene.GetRootGameObjects();

                    foreach (var root in rootGameObjects)
                    {
                        networkIdentities.AddRange(root.GetComponentsInChildren<NetworkIdentity>(true));
                    }
                }
            }
            return networkIdentities;
        }

        /// <summary>
        /// Broadcast reliably and then applied locally through the same handler the receivers use.
        /// </summary>
        public void DestroyGameObjectOnNetwork(NetworkIdentity networkBehaviour)
        {
            NetworkData networkData = new NetworkData(null);
            networkData.playerID = networkBehaviour.PlayerID();
            networkData.messageType = MessageType.DestroyGO;
            networkData.key = networkBehaviour.Id().ToString();

            byte[] byteData = Serializer.Serialize(networkData);
            GooglePlayGames.PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, byteData);

            OnDestroyGameObjectInNetwork(networkData);
        }

        /// <summary>
        /// Searches only the owner's list for the identity whose Id string equals the key. The
        /// dictionary indexer throws if the owner id has no entry.
        /// </summary>
        private void OnDestroyGameObjectInNetwork(NetworkData networkData)
        {
            GameObject destroyableGO = null;

            foreach (NetworkIdentity netIdentity in clientsGameObjects[networkData.playerID])
            {
                if (networkData.key.Equals(netIdentity.Id().ToString()))
                {
                    destroyableGO = netIdentity.gameObject;
                    break;
                }
            }

            if (destroyableGO == null)
            {
                Debug.LogError("GameObject to destroy not found.");
                return;
            }

            // Every NetworkIdentity component on the found GameObject is notified and removed from
            // the owner's list before the object is destroyed.
            NetworkIdentity[] childBehaviours = destroyableGO.GetComponents<NetworkIdentity>();

            foreach (NetworkIdentity networkBehaviour in childBehaviours)
            {
                networkBehaviour.OnDestroyInNetwork();
                clientsGameObjects[networkData.playerID].Remove(networkBehaviour);
            }

            Destroy(destroyableGO);
        }

        /// <summary>
        /// Collects each distinct GameObject once, notifies every identity, drops the owner's
        /// entry, then destroys the collected objects. Unity carries out the destruction at the end
        /// of the frame.
        /// </summary>
        public void DestroyAllPlayerGameObjects(string playerID)
        {
            List<GameObject> gameObjectDestroyable = new List<GameObject>();
            foreach (NetworkIdentity netIdentity in clientsGameObjects[playerID])
            {
                if (!gameObjectDestroyable.Contains(netIdentity.gameObject))
                {
                    gameObjectDestroyable.Add(netIdentity.gameObject);
                }
                netIdentity.OnDestroyInNetwork();
            }

            clientsGameObjects.Remove(playerID);

            for (int i = gameObjectDestroyable.Count - 1; i >= 0; i--)
            {
                Destroy(gameObjectDestroyable[i]);
            }
        }
        #endregion

        #region Messages        
        /// <summary>
        /// Delivers the data to the first identity in the owner's list whose Id matches the key.
        /// Messages from an unknown owner are logged only when reliable and are otherwise dropped
        /// without a log.
        /// </summary>
        private void ReceiveMessageOnNetworkBehaviour(NetworkData networkData, bool isReliable)
        {
            List<NetworkIdentity> networkBehaviours;
            if (clientsGameObjects.TryGetValue(networkData.playerID, out networkBehaviours))
            {
                foreach (NetworkIdentity networkBehaviour in networkBehaviours)
                {
                    if (networkData.key.Equals(networkBehaviour.Id().ToString()))
                    {
                        networkBehaviour.SetNetworkBehaviourData(networkData);
                        break;
                    }
                }
            }
            else if (isReliable)
            {
                Debug.LogError("Player id not exist in dictionary of clients! Client ID: " + networkData.playerID);
            }
        }
        #endregion

        #region RealtimeCallback
        /// <summary>
        /// Every identity is reset and the map is cleared. Only objects whose identities are not
        /// server-owned are destroyed, so scene objects stay in place for the next room. The null
        /// check skips objects Unity already destroyed.
        /// </summary>
        void RealTimeMultiplayerListener.OnLeftRoom()
        {
            Debug.LogWarning("OnLeftRoom");
            isHost = false;

            List<GameObject> gos = new List<GameObject>();
            foreach (KeyValuePair<string, List<NetworkIdentity>> keyValue in clientsGameObjects)
            {
                foreach (NetworkIdentity netIdentity in keyValue.Value)
                {
                    if (!netIdentity.IsServer() && !gos.Contains(netIdentity.gameObject))
                    {
                        gos.Add(netIdentity.gameObject);
                    }

                    netIdentity.ResetNetworkIdentity();
                }
            }
            clientsGameObjects.Clear();
            GameObject[] arr = gos.ToArray();
            for (int i = arr.Length - 1; i >= 0; i--)
            {
                if (arr[i] != null)
                {
                    Destroy(arr[i]);
                }
            }

            SetNetworkState(NetworkState.Disconnected);


            onLeftRoom.Invoke();
        }

        /// <summary>
        /// Only logs; objects and entries for that participant stay in place.
        /// </summary>
        void RealTimeMultiplayerListener.OnParticipantLeft(Participant participant)
        {
            Debug.LogWarning("OnParticipantLeft: " + participant.ParticipantId);
        }

        /// <summary>
        /// Gives each new peer an empty list, so its later spawns and messages find an entry; an
        /// existing list is kept.
        /// </summary>
        void RealTimeMultiplayerListener.OnPeersConnected(string[] participantIds)
        {
            string log = string.Empty;
            foreach (string id in participantIds)
            {
                if (!this.clientsGameObjects.ContainsKey(id))
                {
                    this.clientsGameObjects.Add(id, new List<NetworkIdentity>());
                }
                this.onPeerConnected.Invoke(id);
                log += id + ", ";
            }
            Debug.LogWarning("OnPeersConnected: " + log);
        }

        /// <summary>
        /// Raises onHostLeftRoom when the leaving id matches serverID. No objects or map entries
        /// are removed here.
        /// </summary>
        void RealTimeMultiplayerListener.OnPeersDisconnected(string[] participantIds)
        {
            string log = string.Empty;
            foreach (string id in participantIds)
            {
                if (id.Equals(serverID))
                {
                    this.onHostLeftRoom.Invoke();
                    Debug.LogWarning("Host has left room!");
                }
                log += id + ", ";
                this.onPeerDisconnected.Invoke(id);
            }
            Debug.LogWarning("OnPeersDisconnected: " + log);
        }

        /// <summary>
        /// Every message first reaches onReceiveMessage; types with no case below only reach that
        /// event.
        /// </summary>
        void RealTimeMultiplayerListener.OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
        {
            NetworkData networkData = (NetworkData)Serializer.Deserialize(data);
            this.onReceiveMessage.Invoke(networkData);

            switch (networkData.messageType)
            {
                case MessageType.InstantiateGO:
                    InstantiateNetworkGameObject(networkData);
                    break;
                case MessageType.DestroyGO:
                    OnDestroyGameObjectInNetwork(networkData);
                    break;
                case MessageType.NetworkBehaviourMessage:
                    ReceiveMessageOnNetworkBehaviour(networkData, isReliable);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each peer takes index 0 of its own connected list as the server and marks itself host if
        /// it is that entry. The state becomes Connected before the host broadcasts scene objects,
        /// and onEnterRoom fires after that. A failure resets the state and raises onLeftRoom, and
        /// both outcomes end with onRoomConnectionCallback.
        /// </summary>
        void RealTimeMultiplayerListener.OnRoomConnected(bool success)
        {
            Debug.Log("OnRoomConnected: " + success);
            this.showingWaitingRoom = false;

            if (success)
            {
                serverID = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants()[0].ParticipantId;
                clientID = GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;

                // IndexOf compares the Participant returned by GetSelf against the list using
                // Participant's own equality.
                if ((GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants().IndexOf(GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf()) == 0))
                {
                    isHost = true;
                }

                if (!this.clientsGameObjects.ContainsKey(GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId))
                {
                    this.clientsGameObjects.Add(GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId, new List<NetworkIdentity>());
                }

                SetNetworkState(NetworkState.Connected);

                if (isHost)
                {
                    FindAndInitializeAllServerNetworkIndentities();
                }

                Debug.LogWarning("OnRoomConnected. PlayerID: " + GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId + "IsHost: " + IsHost + "ServerID: " + ServerID + "Clients Count: " + GooglePlayGames.PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants().Count);

                this.onEnterRoom.Invoke();
            }
            else
            {
                SetNetworkState(NetworkState.Disconnected);
                isHost = false;
                this.onLeftRoom.Invoke();
            }

            this.onRoomConnectionCallback.Invoke(success);
        }

        /// <summary>
        /// Only the first progress report of a setup switches the state and opens the waiting room
        /// UI; the percent value is not used.
        /// </summary>
        void RealTimeMultiplayerListener.OnRoomSetupProgress(float percent)
        {
            if (!showingWaitingRoom)
            {
                this.networkState = NetworkState.WaintingForPlayers;
                showingWaitingRoom = true;

                PlayGamesPlatform.Instance.RealTime.ShowWaitingRoomUI();
                this.onChangeState.Invoke(this.networkState);
            }
        }
        #endregion
    }
}
