using System.Security.Cryptography;

namespace SelvaVex.Cryptography
{
    /// <summary>
    /// RSA signatures over SHA-256 hashes with PKCS#1 v1.5 padding.
    /// </summary>
    public static class RsaSignature
    {
        #region Methods

        /// <summary>
        /// Signs data.
        /// </summary>
        /// <param name="data">Data to sign.</param>
        /// <param name="privateKeyXml">RSA private key XML.</param>
        /// <returns>The signature; as long as the key's modulus (256 bytes for RSA-2048).</returns>
        public static byte[] CreateSha256(byte[] data, string privateKeyXml)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(privateKeyXml);
                return rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
        }

        /// <summary>
        /// Verifies a signature of data.
        /// </summary>
        /// <param name="data">Signed data.</param>
        /// <param name="signature">The signature.</param>
        /// <param name="publicKeyXml">RSA public key XML.</param>
        /// <returns>Whether the signature is valid.</returns>
        public static bool VerifySha256(byte[] data, byte[] signature, string publicKeyXml)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(publicKeyXml);
                return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
        }

        #endregion
    }
}
