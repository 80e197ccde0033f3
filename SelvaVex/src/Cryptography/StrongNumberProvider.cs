using System.Security.Cryptography;

namespace SelvaVex.Cryptography
{
    /// <summary>
    /// Cryptographically strong random numbers.
    /// </summary>
    public static class StrongNumberProvider
    {
        #region Methods

        /// <summary>
        /// Returns cryptographically strong random bytes.
        /// </summary>
        /// <param name="count">Number of bytes.</param>
        /// <returns>An array of <paramref name="count"/> random bytes.</returns>
        public static byte[] GetBytes(int count)
        {
            return RandomNumberGenerator.GetBytes(count);
        }

        #endregion
    }
}
