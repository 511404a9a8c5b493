/*
 * Keeps a transform in step across peers. The owning copy samples position, rotation and scale
 * into float arrays and broadcasts them unreliably at a fixed interval. Every other copy eases
 * toward the last arrays it received, each frame. The vectors jagged array is the outgoing buffer
 * on the owner and the incoming target elsewhere, so StartOnNetwork must fill it before Update
 * reads it.
 */
using UnityEngine;

namespace GoogleNetwork
{

    [AddComponentMenu("GoogleNetwork/NetworkTransformAsync")]
    public class NetworkTransformSync : NetworkBehaviour
    {
        private float lastSend;

        private Vector3 lastPosition;
        private Quaternion lastRotation;
        private Vector3 lastScale;

        #region Header        
        /// <summary>
        /// Seconds between sends; 0.025 allows at most about 40 sends a second, limited further by
        /// the frame rate.
        /// </summary>
        [Header("Geral")]
        [SerializeField]
        private float syncRate = 0.025f;
        #endregion

        #region Position setup
        [Space(7)]
        [Header("Position")]
        [SerializeField]
        private bool syncPosition = true;
        [SerializeField]
        private float smoothTime = 0.3f;
        private Vector3 velocity = Vector3.zero;
        private float[] position = new float[3];
        private Vector3 targetPosition = Vector3.zero;
        #endregion

        #region Rotation setup
        [Space(7)]
        [Header("Rotation")]
        [SerializeField]
        private bool syncRotation = true;
        [SerializeField]
        private float dampRotation = 10f;
        private float[] rotation = new float[4];
        private Quaternion targetRotation = Quaternion.identity;
        #endregion

        #region Scale setup
        [Space(7)]
        [Header("Scale")]
        [SerializeField]
        private bool syncScale = true;
        [SerializeField]
        private float smoothTimeScale = 0.3f;
        private Vector3 velocityScale = Vector3.zero;
        private float[] scale = new float[3];
        private Vector3 targetScale = Vector3.zero;
        #endregion

        /// <summary>
        /// Index 0 holds position xyz, 1 rotation xyzw and 2 scale xyz. On the owner these entries
        /// alias the position, rotation and scale arrays, so GetVectors updates the buffer in
        /// place.
        /// </summary>
        float[][] vectors = new float[3][];

        /// <summary>
        /// Links the arrays and fills them from the current transform, so a remote copy eases
        /// toward its spawn transform until the first message replaces vectors.
        /// </summary>
        public override void StartOnNetwork()
        {
            this.vectors[0] = position;
            this.vectors[1] = rotation;
            this.vectors[2] = scale;
            GetVectors();
        }

        private void Update()
        {
            if (IsConnected())
            {
                if (IsLocalPlayer())
                {
                    // Example: with lastSend at 10.000 and syncRate 0.025, the next send happens
                    // on the first frame after Time.time passes 10.025. Unreliable delivery is
                    // used, so a lost sample is simply followed by a newer one.
                    if (this.lastSend + this.syncRate < Time.time)
                    {
                        GetVectors();
                        SendNetworkMessage(vectors, false);
                        lastSend = Time.time;
                    }
                }
                else
                {
                    //Position
                    if (syncPosition)
                    {
                        targetPosition.Set(vectors[0][0], vectors[0][1], vectors[0][2]);
                        // velocity persists between frames for SmoothDamp; with smoothTime 0.3 the
                        // copy needs roughly 0.3 seconds to close most of the gap.
                        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
                    }

                    //Rotation
                    if (syncRotation)
                    {
                        targetRotation.Set(vectors[1][0], vectors[1][1], vectors[1][2], vectors[1][3]);
                        // The interpolation factor is Time.deltaTime times dampRotation: at 60 fps
                        // with 10 it is about 0.167, so each frame covers a sixth of the remaining
                        // rotation.
                        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * dampRotation);
                    }

                    //Scale
                    if (syncScale)
                    {
                        targetScale.Set(vectors[2][0], vectors[2][1], vectors[2][2]);
                        transform.localScale = Vector3.SmoothDamp(transform.localScale, targetScale, ref velocityScale, smoothTimeScale);
                    }
                }
            }
        }

        /// <summary>
        /// An axis group with syncing disabled keeps its previous values, zeros at first, and is
        /// still sent.
        /// </summary>
        private void GetVectors()
        {
            if (syncPosition)
            {
                position[0] = transform.position.x;
                position[1] = transform.position.y;
                position[2] = transform.position.z;
                this.lastPosition = transform.position;
            }

            if (this.syncRotation)
            {
                rotation[0] = transform.rotation.x;
                rotation[1] = transform.rotation.y;
                rotation[2] = transform.rotation.z;
                rotation[3] = transform.rotation.w;
                this.lastRotation = transform.rotation;
            }

            if (syncScale)
            {
                scale[0] = transform.localScale.x;
                scale[1] = transform.localScale.y;
                scale[2] = transform.localScale.z;
                this.lastScale = transform.localScale;
            }
        }

        /// <summary>
        /// Swaps in the received jagged array as the new target; the Update that runs next eases
        /// toward it.
        /// </summary>
        public override void OnReceiveNetworkData(object data)
        {
            vectors = (float[][])data;
        }
    }

}
