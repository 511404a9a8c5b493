/*
 * Drives a networked melee player. The owning peer keeps its input components, while other copies
 * strip them. Damage is counted only on the owning peer. An attack scans a sphere for characters
 * of attackable categories and hands each one a hit. A target owned by this peer applies the hit
 * at once; otherwise a reliable Hit message is broadcast and only the owner applies it. Reaching
 * MaxHp makes the owner broadcast a Died state and destroy the object over the network.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GoogleNetwork
{
    [AddComponentMenu("GoogleNetwork/PlayerController")]
    public class PlayerController : NetworkBehaviour
    {
        #region Variables
        [SerializeField]
        public PlayerConfiguration playerConfiguration;

        /// <summary>
        /// These components are destroyed on every non-owner copy, so only the owner's input drives
        /// this player.
        /// </summary>
        [SerializeField]
        private Component[] userControllers;

        /// <summary>
        /// Damage taken so far, compared with MaxHp after each hit.
        /// </summary>
        private int damaged = 0;

        [Serializable]
        public enum PlayerState
        {
            Live, Died, Exited
        }
        private PlayerState playerState;
        #endregion

        public override void StartOnNetwork()
        {
            Debug.Log(
                    "PlayerController Initialized! " +
                    "\n -> Is Server: " + IsServer() +
                    " \n -> Connected: " + IsConnected() +
                    " \n -> Is Local GameObject: " + IsLocalPlayer() +
                    " \n -> NetworkIdentity ID: " + GetNetworkIdentity().Id() +
                    " \n -> NetworkBehaviour ID: " + Id() +
                    " \n -> Player ID: " + PlayerID(), this);

            // Runs once the network identity is set up, so IsLocalPlayer already reflects
            // ownership when the controllers are stripped.
            if (!IsLocalPlayer())
            {
                RemoveControllers();
            }
        }

        private void RemoveControllers()
        {
            foreach (Component c in userControllers)
            {
                Destroy(c);
            }
        }

        /// <summary>
        /// Colliders tagged "Character" in the sphere, other than this object, take a hit when
        /// their category is listed. Example: a Cat whose attackableCategories holds Dog hits only
        /// Dogs, with Power 25 each time.
        /// </summary>
        public void Atack()
        {
            Collider[] enemyColliders = Physics.OverlapSphere(playerConfiguration.Point.position, playerConfiguration.Radius);
            foreach (Collider collider in enemyColliders)
            {
                if (collider.tag.Equals("Character") && collider.gameObject != gameObject)
                {
                    PlayerController enemy = collider.gameObject.GetComponent<PlayerController>();
                    if (playerConfiguration.attackableCategories.Contains(enemy.playerConfiguration.Category))
                    {
                        enemy.ApplyHit(playerConfiguration.Power);
                    }
                }
            }
        }

        /// <summary>
        /// Decides by the target's ownership. On the owning peer the damage is applied directly;
        /// elsewhere it travels as a reliable message to the owner.
        /// </summary>
        public void ApplyHit(int hitPower)
        {
            if (IsLocalPlayer())
            {
                ReceiveHit(hitPower);
            }
            else
            {
                SendNetworkMessage(new PlayerControllerMessage(PlayerControllerMessage.PlayerControllerMessageType.Hit, hitPower), true);
            }
        }

        /// <summary>
        /// Died triggers ReceiveDie, while Live and Exited do nothing here. A Hit reaches every
        /// peer because messages are broadcast, but only the owner adds the damage.
        /// </summary>
        public override void OnReceiveNetworkData(object data)
        {
            PlayerControllerMessage playerControllerMessage = (PlayerControllerMessage)data;

            switch (playerControllerMessage.GetMessageType())
            {
                case PlayerControllerMessage.PlayerControllerMessageType.ChangeState:
                    switch ((PlayerState)playerControllerMessage.value)
                    {
                        case PlayerState.Live:
                            break;
                        case PlayerState.Died:
                            ReceiveDie();
                            break;
                        case PlayerState.Exited:
                            break;
                    }
                    break;
                case PlayerControllerMessage.PlayerControllerMessageType.Hit:
                    if (IsLocalPlayer())
                    {
                        ReceiveHit((int)playerControllerMessage.value);
                    }
                    break;
            }
        }

        /// <summary>
        /// The type travels as an int and the payload as a boxed object. Hit carries an int and
        /// ChangeState a PlayerState, and each is cast back to that type on receipt.
        /// </summary>
        [Serializable]
        public class PlayerControllerMessage
        {
            private int messageType = 0;

            public object value;

            public enum PlayerControllerMessageType
            {
                ChangeState,
                Hit
            }

            public PlayerControllerMessage(PlayerControllerMessageType messageType, object value)
            {
                this.messageType = (int)messageType;
                this.value = value;
            }

            public PlayerControllerMessageType GetMessageType()
            {
                return (PlayerControllerMessageType)this.messageType;
            }
        }

        #region Hit
        /// <summary>
        /// Example: with MaxHp 100 and Power 25, the fourth hit raises damaged to 100 and the
        /// player dies.
        /// </summary>
        private void ReceiveHit(int power)
        {
            damaged += power;

            if (damaged >= playerConfiguration.MaxHp)
            {
                ApplyDie();
            }
        }
        #endregion

        #region Die
        /// <summary>
        /// The Died state is broadcast first so other copies record it, then applied locally.
        /// </summary>
        private void ApplyDie()
        {
            SendNetworkMessage(new PlayerControllerMessage(PlayerControllerMessage.PlayerControllerMessageType.ChangeState, PlayerState.Died), true);
            ReceiveDie();
        }

        /// <summary>
        /// Only the owner destroys the object; DestroyOnNetwork broadcasts the destroy, so the
        /// other copies are removed through that message.
        /// </summary>
        private void ReceiveDie()
        {
            playerState = PlayerState.Died;

            if (IsLocalPlayer())
            {
                DestroyOnNetwork();
            }
        }
        #endregion

        [Serializable]
        public enum PlayerCategory
        {
            Cat,
            Dog
        }

        #region Configuration
        [Serializable]
        public class PlayerConfiguration
        {
            [Tooltip("Player category.")]
            public PlayerCategory Category;

            [Tooltip("Categories that whould be atacked.")]
            public List<PlayerCategory> attackableCategories = new List<PlayerCategory>();

            [Tooltip("Max player HP.")]
            public int MaxHp = 100;

            [Tooltip("Point to detect enemy.")]
            public Transform Point;

            [Tooltip("Radius around of point to detect enemy.")]
            public float Radius = 0.5f;

            [Tooltip("Power to apply on hit.")]
            [Range(1, 100)]
            public int Power = 25;

            [Tooltip("Frequence to bite in seconds.")]
            public float coldown = 3;
        }
        #endregion
    }
}
