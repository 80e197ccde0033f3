using System.IO;
using ProtoBuf.Meta;
using SelvaVex.NetworkClient.Dto;

namespace SelvaVex.NetworkClient
{
    /// <summary>
    /// Holds the protobuf-net type model that encodes and decodes every message.
    /// </summary>
    public static class Serializer
    {
        #region Fields

        private static TypeModel model;

        #endregion

        #region Methods

        /// <summary>
        /// Sets the type model used for every message.
        /// </summary>
        /// <param name="typeModel">Model that knows every message type.</param>
        public static void SetSerializer(TypeModel typeModel)
        {
            model = typeModel;
        }

        /// <summary>
        /// Encodes a message with the model.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <returns>Encoded message.</returns>
        internal static byte[] Serialize(MessageBase message)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                model.Serialize(stream, message);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Decodes a message with the model.
        /// </summary>
        /// <param name="data">Encoded message.</param>
        /// <returns>The message, as its concrete type.</returns>
        internal static MessageBase Deserialize(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (MessageBase)model.Deserialize(stream, null, typeof(MessageBase));
            }
        }

        #endregion
    }
}
