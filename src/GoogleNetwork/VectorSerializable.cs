/*
 * A serializable four-float value that stands in for a Unity Vector3 or Quaternion in serialized
 * data, converting implicitly both ways. Values built from a Vector3 keep w at 0, so converting
 * one of them to a Quaternion yields a w of 0.
 */
using UnityEngine;

namespace GoogleNetwork
{
    [System.Serializable]
    public struct VectorSerializable
    {
        public float x;
        public float y;
        public float z;
        public float w;

        /// <summary>
        /// w is set to 0 because a struct constructor must assign every field before it returns.
        /// </summary>
        public VectorSerializable(Vector3 vector3)
        {
            x=vector3.x;
            y=vector3.y;
            z=vector3.z;
            w=0;
        }
        public VectorSerializable(Quaternion quaternion)
        {
            x = quaternion.x;
            y = quaternion.y;
            z = quaternion.z;
            w = quaternion.w;
        }
        public VectorSerializable(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = 0;
        }
        public VectorSerializable(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Drops w. A Quaternion stored here comes back as a Vector3 holding only its x, y and z
        /// parts.
        /// </summary>
        public static implicit operator Vector3(VectorSerializable vector)
        {
            return new Vector3(vector.x, vector.y, vector.z);
        }

        public static implicit operator Quaternion(VectorSerializable vector)
        {
            return new Quaternion(vector.x, vector.y, vector.z, vector.w);
        }

        public static implicit operator VectorSerializable(Vector3 vector3)
        {
            return new VectorSerializable(vector3);
        }

        public static implicit operator VectorSerializable(Quaternion quaternion)
        {
            return new VectorSerializable(quaternion);
        }
    }
}
