namespace SelvaVex.Cryptography
{
    /// <summary>
    /// Format of a <see cref="MadFile"/>, stored as one byte in its header.
    /// </summary>
    public enum MadFileFormat : byte
    {
        /// <summary>
        /// AES-CBC encrypted content preceded by its RSA SHA-256 signature.
        /// </summary>
        Standard,

        /// <summary>
        /// RC4 encrypted content without a signature; the file's random IV salts the key.
        /// </summary>
        LightRc4
    }
}
