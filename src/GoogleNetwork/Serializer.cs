/*
 * Turns network messages into bytes and back with BinaryFormatter. Reading goes through a binder
 * that resolves each type name and accepts it only when its innermost element type comes from this
 * assembly, is a primitive or is string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GoogleNetwork
{

    public class Serializer
    {
        public static byte[] Serialize(object obj)
        {
            IFormatter formatter = new BinaryFormatter();

            using (var ms = new MemoryStream())
            {
                formatter.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Copies the bytes into a new stream and rewinds it before reading. A refused type
        /// surfaces as a SerializationException thrown to the caller.
        /// </summary>
        public static object Deserialize(byte[] arrBytes)
        {
            using (var memStream = new MemoryStream())
            {
                var binForm = new BinaryFormatter();
                binForm.Binder = new NetworkTypesBinder();
                memStream.Write(arrBytes, 0, arrBytes.Length);
                memStream.Seek(0, SeekOrigin.Begin);
                var obj = binForm.Deserialize(memStream);
                return obj;
            }
        }

        /// <summary>
        /// Lets a message from the network hold only this assembly's types, primitives and strings,
        /// and arrays of them; any other type is refused before it is created.
        /// </summary>
        private class NetworkTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Assembly own = typeof(Serializer).Assembly;
                // Names from this assembly are resolved directly against it, and others through
                // Type.GetType. Example: a float[][] unwraps twice to Single, a primitive, so
                // transform arrays are accepted.
                Type type = new AssemblyName(assemblyName).Name == own.GetName().Name ? own.GetType(typeName) : Type.GetType(typeName);
                Type element = type;
                while (element != null && element.IsArray)
                {
                    element = element.GetElementType();
                }
                // A type that fails to resolve also leaves element null and is refused.
                if (element == null || !(element.Assembly == own || element.IsPrimitive || element == typeof(string)))
                {
                    throw new SerializationException("Type not allowed in a network message: " + typeName);
                }
                return type;
            }
        }
    }
}
