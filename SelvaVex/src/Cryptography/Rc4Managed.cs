namespace SelvaVex.Cryptography
{
    /// <summary>
    /// The RC4 stream cipher. The same call encrypts and decrypts.
    /// </summary>
    public static class Rc4Managed
    {
        #region Methods

        /// <summary>
        /// Encrypts or decrypts data with RC4.
        /// </summary>
        /// <param name="data">Data to transform.</param>
        /// <param name="key">RC4 key (1 to 256 bytes).</param>
        /// <returns>Transformed data.</returns>
        public static byte[] Transform(byte[] data, byte[] key)
        {
            byte[] s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }

            // Key scheduling.
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + s[i] + key[i % key.Length]) & 0xFF;
                (s[i], s[j]) = (s[j], s[i]);
            }

            // Keystream XOR data.
            byte[] result = new byte[data.Length];
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 0xFF;
                j = (j + s[i]) & 0xFF;
                (s[i], s[j]) = (s[j], s[i]);
                result[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 0xFF]);
            }

            return result;
        }

        #endregion
    }
}
