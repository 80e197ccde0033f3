using System.Security.Cryptography;

namespace SelvaVex.Cryptography
{
    /// <summary>
    /// AES in CBC mode with PKCS#7 padding.
    /// </summary>
    public static class AesHelper
    {
        #region Methods

        /// <summary>
        /// Encrypts data.
        /// </summary>
        /// <param name="data">Plain data.</param>
        /// <param name="key">AES key (16, 24 or 32 bytes).</param>
        /// <param name="iv">Initialization vector (16 bytes).</param>
        /// <returns>Encrypted data.</returns>
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.EncryptCbc(data, iv, PaddingMode.PKCS7);
            }
        }

        /// <summary>
        /// Decrypts data.
        /// </summary>
        /// <param name="data">Encrypted data.</param>
        /// <param name="key">AES key (16, 24 or 32 bytes).</param>
        /// <param name="iv">Initialization vector (16 bytes).</param>
        /// <returns>Plain data.</returns>
        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.DecryptCbc(data, iv, PaddingMode.PKCS7);
            }
        }

        #endregion
    }
}
