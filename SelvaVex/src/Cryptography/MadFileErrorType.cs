namespace SelvaVex.Cryptography
{
    /// <summary>
    /// Errors reported by <see cref="MadFile"/>.
    /// </summary>
    public enum MadFileErrorType
    {
        /// <summary>No error.</summary>
        Success,

        /// <summary>The operation is not possible in the current state.</summary>
        InvalidOperation,

        /// <summary>An exception was thrown.</summary>
        GenericException,

        /// <summary>The data is not a <see cref="MadFile"/>.</summary>
        InvalidFileFormat,

        /// <summary>The checksum of the data does not match.</summary>
        CorruptFile,

        /// <summary>The RSA key is not valid.</summary>
        InvalidRsaKey,

        /// <summary>The signature of the content is not valid.</summary>
        IncorrectSignature,

        /// <summary>The file was not found.</summary>
        FileNotFound,

        /// <summary>The file may not be accessed.</summary>
        NoAccessToFile
    }
}
