using System.IO;
using SelvaVex.Cryptography;
using SelvaVex.NetworkClient.Dto;

namespace SelvaVex.NetworkClient
{
    /// <summary>
    /// Frames messages on a stream: a 4-byte big-endian length, then the body. With a key the body is
    /// a fresh 16-byte IV followed by the AES encrypted message; without a key it is the message itself.
    /// </summary>
    public static class PacketCodec
    {
        #region Constants

        private const int IvLength = 16;

        private const int MaxFrameLength = 16 * 1024 * 1024;

        #endregion

        #region Methods

        /// <summary>
        /// Writes one message as a frame.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="message">Message.</param>
        /// <param name="key">Encryption key, or null for none.</param>
        public static void Write(Stream stream, MessageBase message, byte[] key)
        {
            byte[] body = Serializer.Serialize(message);
            if (key != null)
            {
                byte[] iv = StrongNumberProvider.GetBytes(IvLength);
                byte[] encrypted = AesHelper.Encrypt(body, key, iv);
                body = new byte[IvLength + encrypted.Length];
                iv.CopyTo(body, 0);
                encrypted.CopyTo(body, IvLength);
            }

            byte[] frame = new byte[4 + body.Length];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            body.CopyTo(frame, 4);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads one frame and decodes its message.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <param name="key">Encryption key, or null for none.</param>
        /// <returns>The message.</returns>
        public static MessageBase Read(Stream stream, byte[] key)
        {
            byte[] header = ReadExactly(stream, 4);
            int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            if (length < 0 || length > MaxFrameLength || (key != null && length <= IvLength))
            {
                throw new InvalidDataException("Invalid frame length " + length + ".");
            }

            byte[] body = ReadExactly(stream, length);
            if (key != null)
            {
                byte[] iv = new byte[IvLength];
                byte[] encrypted = new byte[length - IvLength];
                System.Array.Copy(body, iv, IvLength);
                System.Array.Copy(body, IvLength, encrypted, 0, encrypted.Length);
                body = AesHelper.Decrypt(encrypted, key, iv);
            }

            return Serializer.Deserialize(body);
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read == 0)
                {
                    throw new EndOfStreamException("Connection closed before a whole frame arrived.");
                }

                offset += read;
            }

            return buffer;
        }

        #endregion
    }
}
