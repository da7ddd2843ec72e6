/*
 * Turns any object into JSON text with DataContractJsonSerializer. The object is written to a
 * memory stream, and the bytes are decoded as UTF-8 into the caller's ref string. The method is
 * static, so it is called on Jsonserializable.JsonSerializable<T> without any instance.
 */
namespace RenteVik
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using System.Text;

    /// <summary>
    /// Class on Json serializable.
    /// </summary>
    internal class Jsonserializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Jsonserializable"/> class..
        /// </summary>
        public Jsonserializable()
        {
        }

        /// <summary>
        /// Function to serialize current object to JSON object.
        /// </summary>
        /// <typeparam name="T">Type of the data.</typeparam>
        public abstract class JsonSerializable<T>
        {
            /// <summary>
            /// Function to serialize current object to JSON object.
            /// </summary>
            /// <param name="serliazableObject">Typeparameter.</param>
            /// <param name="jsonString">Typeparameter.</param>
            public static void Serialize(T serliazableObject, ref string jsonString)
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    // The serializer is built for typeof(T), not the runtime type. A derived
                    // instance needs known types or it throws.
                    DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(T));
                    js.WriteObject(ms, serliazableObject);
                    byte[] json = ms.ToArray();
                    // If WriteObject throws, this line never runs and jsonString keeps its old
                    // value.
                    jsonString = System.Text.Encoding.UTF8.GetString(json, 0, json.Length);
                }
            }
        }
    }
}
