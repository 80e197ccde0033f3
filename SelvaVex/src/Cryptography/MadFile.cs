using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace SelvaVex.Cryptography
{
    /// <summary>
    /// Represents an encrypted file.
    /// </summary>
    public sealed class MadFile : ErrorReporter<MadFileErrorType>
    {
        private const int TotalHeaderLength = 24;

        private const int IvLength = 16;

        /// <summary>
        /// Initializes a new instance of the <see cref="MadFile"/> class with the specified cryptographic keys, format version,
        /// and file content. Preferred method is to use the other constructors.
        /// </summary>
        /// <param name="keys">RSA key pair for en-/decoding.</param>
        /// <param name="version">Version of the <see cref="MadFile"/> to use.</param>
        /// <param name="content">Contents of the file.</param>
        public MadFile(RsaKeys keys, MadFileFormat version, byte[] content)
        {
            Keys = keys;
            Version = version;
            Content = content;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadFile"/> class with the specified cryptographic keys and
        /// format version. Preferred method is to use the other constructors.
        /// </summary>
        /// <param name="keys">RSA key pair for en-/decoding.</param>
        /// <param name="version">Version of the <see cref="MadFile"/> to use.</param>
        public MadFile(RsaKeys keys, MadFileFormat version)
            : this(keys, version, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadFile"/> class with the specified cryptographic keys.
        /// </summary>
        /// <param name="keys">RSA key pair for en-/decoding.</param>
        public MadFile(RsaKeys keys)
            : this(keys, MadFileFormat.LightRc4)
        { }

        /// <summary>
        /// Version of the <see cref="MadFile"/> to use.
        /// </summary>
        public MadFileFormat Version { get; private set; }

        /// <summary>
        /// RSA key pair for en-/decoding.
        /// </summary>
        public RsaKeys Keys { get; }

        /// <summary>
        /// File contents.
        /// </summary>
        public byte[] Content { get; private set; }

        /// <summary>
        /// Signature of the file contents.
        /// </summary>
        public byte[] Signature { get; private set; }

        /// <summary>
        /// Serializes the <see cref="MadFile"/> into a <see cref="T:byte[]"/>.
        /// </summary>
        /// <returns>A byte array containing <see cref="MadFile"/> data. Or null if there was an error.</returns>
        public byte[] Serialize()
        {
            if (Content == null)
            {
                TriggerError(MadFileErrorType.InvalidOperation, "Content field is null.");
                return null;
            }

            if (Keys.PrivateKeyXml == null)
            {
                TriggerError(MadFileErrorType.InvalidOperation, "Private key is not set.");
                return null;
            }

            // Materials
            byte[] key;
            byte[] iv;
            byte[] encContent;
            byte[] crc;

            switch (Version)
            {
                case MadFileFormat.Standard:
                    try
                    {
                        key = Keys.DerivePublicKeyMaterial(128);
                        iv = StrongNumberProvider.GetBytes(IvLength);

                        Signature = RsaSignature.CreateSha256(Content, Keys.PrivateKeyXml);
                    }
                    catch (Exception ex)
                    {
                        TriggerError(MadFileErrorType.GenericException, "Exception while calculating signature.", ex);
                        return null;
                    }

                    // Signature + Content
                    byte[] encrypted = new byte[Content.Length + Signature.Length];

                    // Copy signature to first N bytes.
                    Buffer.BlockCopy(Signature, 0, encrypted, 0, Signature.Length);

                    // Copy content after the signature.
                    Buffer.BlockCopy(Content, 0, encrypted, Signature.Length, Content.Length);

                    // Encrypt data.
                    try
                    {
                        encContent = AesHelper.Encrypt(encrypted, key, iv);
                    }
                    catch (Exception ex)
                    {
                        TriggerError(MadFileErrorType.GenericException, "Was not able to encrypt contents.", ex);
                        return null;
                    }
                    break;
                case MadFileFormat.LightRc4:
                    try
                    {
                        // A random IV salts the key, so no two files share a keystream.
                        iv = StrongNumberProvider.GetBytes(IvLength);
                        key = Keys.DerivePublicKeyMaterial(128, iv);
                    }
                    catch (Exception ex)
                    {
                        TriggerError(MadFileErrorType.GenericException, "Exception while calculating signature.", ex);
                        return null;
                    }

                    try
                    {
                        encContent = Rc4Managed.Transform(Content, key);
                    }
                    catch (Exception ex)
                    {
                        TriggerError(MadFileErrorType.GenericException, "Was not able to encrypt contents.", ex);
                        return null;
                    }
                    break;
                default:
                    TriggerError(MadFileErrorType.InvalidOperation, "Unknown MAD format.");
                    return null;
            }

            crc = BitConverter.GetBytes(Crc.ComputeCrc32(encContent));

            // Calculate total length.
            int totalLen = FileHeader.Length + 1 + crc.Length + iv.Length;
            byte[] combined = new byte[totalLen + encContent.Length];

            // File header.
            Buffer.BlockCopy(FileHeader, 0, combined, 0, FileHeader.Length);

            // File version.
            combined[FileHeader.Length] = (byte)Version;

            // CRC.
            Buffer.BlockCopy(crc, 0, combined, FileHeader.Length + 1, crc.Length);

            // IV
            Buffer.BlockCopy(iv, 0, combined, totalLen - iv.Length, iv.Length);

            // Encrypted data.
            Buffer.BlockCopy(encContent, 0, combined, totalLen, encContent.Length);

            // Return combined array.
            return combined;
        }

        /// <summary>
        /// Deserializes the <see cref="MadFile"/> from a byte array and returns whether the operation was successful.
        /// </summary>
        /// <param name="data">A byte array containing serialized <see cref="MadFile"/> data.</param>
        /// <returns>Whether the operation was successful.</returns>
        public bool Deserialize(byte[] data)
        {
            if (Keys.PublicKeyXml == null)
            {
                TriggerError(MadFileErrorType.InvalidOperation, "Public key is not set.");
                return false;
            }

            // Validate header first.
            if (data.Length < TotalHeaderLength ||
                data[0] != (byte)'M' ||
                data[1] != (byte)'A' ||
                data[2] != (byte)'D')
            {
                TriggerError(MadFileErrorType.InvalidFileFormat, "File header was not found.");
                return false;
            }

            // Read version.
            Version = (MadFileFormat)data[FileHeader.Length];

            // Read CRC.
            uint crc = BitConverter.ToUInt32(data, FileHeader.Length + 1);

            // Copy data.
            byte[] encryptedData = new byte[data.Length - TotalHeaderLength];
            Buffer.BlockCopy(data, TotalHeaderLength, encryptedData, 0, encryptedData.Length);

            // Calculate CRC.
            uint actualCrc = Crc.ComputeCrc32(encryptedData);

            if (crc != actualCrc)
            {
                TriggerError(MadFileErrorType.CorruptFile, "CRC32 checksums do not match.");
                return false;
            }

            // Read IV.
            byte[] iv = new byte[IvLength];
            Buffer.BlockCopy(data, TotalHeaderLength - IvLength, iv, 0, iv.Length);

            switch (Version)
            {
                case MadFileFormat.Standard:
                    // Decrypt contents.
                    byte[] decrypted;
                    int signatureLength;
                    try
                    {
                        byte[] key = Keys.DerivePublicKeyMaterial(128);
                        decrypted = AesHelper.Decrypt(encryptedData, key, iv);

                        // The signature is as long as the key's modulus.
                        using (RSA rsa = RSA.Create())
                        {
                            rsa.FromXmlString(Keys.PublicKeyXml);
                            signatureLength = rsa.KeySize / 8;
                        }
                    }
                    catch (Exception ex)
                    {
                        TriggerError(MadFileErrorType.GenericException, "Exception while decrypting the file.", ex);
                        return false;
                    }

                    // Now, extract signature and content.
                    byte[] decryptedSignature = new byte[signatureLength];
                    Buffer.BlockCopy(decrypted, 0, decryptedSignature, 0, decryptedSignature.Length);

                    Content = new byte[decrypted.Length - decryptedSignature.Length];
                    Buffer.BlockCopy(decrypted, decryptedSignature.Length, Content, 0, Content.Length);

                    // Verify decrypted signature with content.
                    if (RsaSignature.VerifySha256(Content, decryptedSignature, Keys.PublicKeyXml))
                    {
                        return true;
                    }
                    break;
                case MadFileFormat.LightRc4:
                    try
                    {
                        byte[] key = Keys.DerivePublicKeyMaterial(128, iv);
                        Content = Rc4Managed.Transform(encryptedData, key);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        TriggerError(MadFileErrorType.GenericException, "Exception while decrypting the file.", ex);
                        return false;
                    }
                default:
                    TriggerError(MadFileErrorType.InvalidFileFormat, "Unknown MAD format.");
                    return false;
            }

            TriggerError(MadFileErrorType.IncorrectSignature, "Content signature is invalid.");
            return false;
        }

        /// <summary>
        /// Deserializes a file from the file system and returns its contents.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <param name="publicKeyXml">RSA public key to validate file integrity.</param>
        /// <returns>OperationResult<byte[], MadFileErrorType> instance.</returns>
        public static OperationResult<byte[], MadFileErrorType> LoadFromFile(
            string path, string publicKeyXml)
        {
            if (!File.Exists(path))
            {
                return new OperationResult<byte[], MadFileErrorType>(MadFileErrorType.FileNotFound);
            }

            if (string.IsNullOrEmpty(publicKeyXml))
            {
                return new OperationResult<byte[], MadFileErrorType>(MadFileErrorType.InvalidOperation,
                                                                            "Public key is not set.");
            }

            // Read all contents into a buffer first.
            byte[] buffer;
            try
            {
                buffer = File.ReadAllBytes(path);
            }
            catch (FileNotFoundException)
            {
                return new OperationResult<byte[], MadFileErrorType>(MadFileErrorType.FileNotFound);
            }
            catch (DirectoryNotFoundException)
            {
                return new OperationResult<byte[], MadFileErrorType>(MadFileErrorType.FileNotFound);
            }
            catch (SecurityException)
            {
                return new OperationResult<byte[], MadFileErrorType>(MadFileErrorType.NoAccessToFile);
            }
            catch (Exception ex)
            {
                return new OperationResult<byte[], MadFileErrorType>(MadFileErrorType.GenericException,
                                                                            "Exception thrown while reading the file.", ex);
            }

            try
            {
                MadFile encFile = new MadFile(RsaKeys.CreateFromPublicKeyXml(publicKeyXml));

                // Whether the file was decrypted successfully or not.
                return !encFile.Deserialize(buffer)
                    ? new OperationResult<byte[], MadFileErrorType>(encFile.LastError)
                    : new OperationResult<byte[], MadFileErrorType>(encFile.Content);
            }
            catch (Exception ex)
            {
                return new OperationResult<byte[], MadFileErrorType>(MadFileErrorType.GenericException,
                                                                            "Exception thrown while creating RSA.", ex);
            }
        }

        /// <summary>
        /// Deserializes a file from the file system and returns its contents.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        /// <param name="publicKeyXml">RSA public key to validate file integrity.</param>
        /// <param name="encoding">(Optional) Encoding to use when reading the file. Defaults to UTF-8.</param>
        /// <returns>OperationResult<string, MadFileErrorType> instance.</returns>
        public static OperationResult<string, MadFileErrorType> LoadStringFromFile(
            string path, string publicKeyXml, Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            OperationResult<byte[], MadFileErrorType> result = LoadFromFile(path, publicKeyXml);

            return !result.HasError
                ? new OperationResult<string, MadFileErrorType>(encoding.GetString(result.Value))
                : result.ToErrorResult<string>();
        }

        /// <summary>
        /// Serializes a file and its contents to the file system. Returns the error, if any.
        /// </summary>
        /// <param name="content">Contents of the file.</param>
        /// <param name="path">Path to save the file to.</param>
        /// <param name="privateKeyXml">RSA private key to use for encryption.</param>
        /// <param name="fmt">File compatibility format.</param>
        /// <returns>The error; its type is <see cref="MadFileErrorType.Success"/> when the file was stored.</returns>
        public static ErrorInfo<MadFileErrorType> StoreToFile(
            byte[] content, string path, string privateKeyXml, MadFileFormat fmt = MadFileFormat.LightRc4)
        {
            // RSA key pair for the encryption.
            RsaKeys keys;

            try
            {
                keys = RsaKeys.CreateFromPrivateKeyXml(privateKeyXml);
            }
            catch (Exception ex)
            {
                return new ErrorInfo<MadFileErrorType>(MadFileErrorType.GenericException,
                                                                            "Exception thrown while creating RSA.", ex);
            }

            MadFile encFile = new MadFile(keys, fmt, content);

            // Try to serialize the contents
            byte[] encryptedContents = encFile.Serialize();

            if (encFile.HasError)
            {
                return encFile.LastError;
            }

            // Write file to disk.
            try
            {
                File.WriteAllBytes(path, encryptedContents);
            }
            catch (FileNotFoundException)
            {
                return new ErrorInfo<MadFileErrorType>(MadFileErrorType.FileNotFound);
            }
            catch (DirectoryNotFoundException)
            {
                return new ErrorInfo<MadFileErrorType>(MadFileErrorType.FileNotFound);
            }
            catch (SecurityException)
            {
                return new ErrorInfo<MadFileErrorType>(MadFileErrorType.NoAccessToFile);
            }
            catch (Exception ex)
            {
                return new ErrorInfo<MadFileErrorType>(MadFileErrorType.GenericException,
                                                                            "Exception thrown while reading the file.", ex);
            }

            return new ErrorInfo<MadFileErrorType>(MadFileErrorType.Success);
        }

        /// <summary>
        /// Serializes a file and its contents to the file system. Returns the error, if any.
        /// </summary>
        /// <param name="content">Contents of the file.</param>
        /// <param name="path">Path to save the file to.</param>
        /// <param name="privateKeyXml">RSA private key to use for encryption.</param>
        /// <param name="fmt">File compatibility format.</param>
        /// <param name="encoding">(Optional) Encoding to use when writing the file to a disk. Defaults to UTF-8.</param>
        /// <returns>The error; its type is <see cref="MadFileErrorType.Success"/> when the file was stored.</returns>
        public static ErrorInfo<MadFileErrorType> StoreStringToFile(
            string content, string path, string privateKeyXml, MadFileFormat fmt = MadFileFormat.LightRc4, Encoding encoding = null)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            return StoreToFile(encoding.GetBytes(content), path, privateKeyXml, fmt);
        }

        private static readonly byte[] FileHeader = { (byte)'M', (byte)'A', (byte)'D' };
    }
}
