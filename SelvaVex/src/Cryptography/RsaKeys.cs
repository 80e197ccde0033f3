using System;
using System.Security.Cryptography;
using System.Text;

namespace SelvaVex.Cryptography
{
    /// <summary>
    /// An RSA public key, optionally with its private key, in XML form.
    /// </summary>
    public sealed class RsaKeys
    {
        #region Construction

        private RsaKeys(string publicKeyXml, string privateKeyXml)
        {
            PublicKeyXml = publicKeyXml;
            PrivateKeyXml = privateKeyXml;
        }

        /// <summary>
        /// Creates keys holding only a public key.
        /// </summary>
        /// <param name="publicKeyXml">RSA public key XML.</param>
        /// <returns>Keys without a private key.</returns>
        public static RsaKeys CreateFromPublicKeyXml(string publicKeyXml)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(publicKeyXml);
                return new RsaKeys(rsa.ToXmlString(false), null);
            }
        }

        /// <summary>
        /// Creates keys from a private key; the public key is taken from it. Given a public key only,
        /// <see cref="PrivateKeyXml"/> stays null.
        /// </summary>
        /// <param name="privateKeyXml">RSA private key XML.</param>
        /// <returns>Keys with the public and, if present, the private key.</returns>
        public static RsaKeys CreateFromPrivateKeyXml(string privateKeyXml)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(privateKeyXml);

                string privateXml;
                try
                {
                    privateXml = rsa.ToXmlString(true);
                }
                catch (CryptographicException)
                {
                    privateXml = null;
                }

                return new RsaKeys(rsa.ToXmlString(false), privateXml);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// RSA public key XML.
        /// </summary>
        public string PublicKeyXml { get; }

        /// <summary>
        /// RSA private key XML, or null when only the public key is known.
        /// </summary>
        public string PrivateKeyXml { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Derives key material from the public key alone (HKDF-SHA256 over modulus and exponent),
        /// so every holder of the public key derives the same bytes for the same salt.
        /// </summary>
        /// <param name="bits">Length of the material in bits.</param>
        /// <param name="salt">(Optional) HKDF salt; none and all zero bytes derive the same material.</param>
        /// <returns>bits / 8 bytes of key material.</returns>
        public byte[] DerivePublicKeyMaterial(int bits, byte[] salt = null)
        {
            RSAParameters parameters;
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(PublicKeyXml);
                parameters = rsa.ExportParameters(false);
            }

            byte[] input = new byte[parameters.Modulus.Length + parameters.Exponent.Length];
            Buffer.BlockCopy(parameters.Modulus, 0, input, 0, parameters.Modulus.Length);
            Buffer.BlockCopy(parameters.Exponent, 0, input, parameters.Modulus.Length, parameters.Exponent.Length);

            return HKDF.DeriveKey(HashAlgorithmName.SHA256, input, bits / 8, salt, Encoding.ASCII.GetBytes("MadFile"));
        }

        #endregion
    }
}
