using System.IO.Hashing;

namespace SelvaVex.Cryptography
{
    /// <summary>
    /// Checksums.
    /// </summary>
    public static class Crc
    {
        #region Methods

        /// <summary>
        /// Computes the CRC-32 (IEEE 802.3) checksum of data.
        /// </summary>
        /// <param name="data">Data to check.</param>
        /// <returns>The checksum.</returns>
        public static uint ComputeCrc32(byte[] data)
        {
            return Crc32.HashToUInt32(data);
        }

        #endregion
    }
}
