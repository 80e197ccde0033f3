/*
 * Holds the protocol version that NetworkClient stamps on every outgoing request; as a struct it
 * is copied wherever it is assigned.
 */
namespace SelvaVex.NetworkClient.Dto
{
    /// <summary>
    /// Protocol version carried by every message.
    /// </summary>
    public struct VersionInfo
    {
        #region Construction

        /// <summary>
        /// Chaining to this() zeroes all fields first, so Revision stays 0 and Tag stays null.
        /// </summary>
        public VersionInfo(int major, int minor, int build) : this()
        {
            Major = major;
            Minor = minor;
            Build = build;
        }

        #endregion

        #region Properties

        public int Major { get; set; }

        public int Minor { get; set; }

        public int Build { get; set; }

        public int Revision { get; set; }

        public string Tag { get; set; }

        #endregion
    }
}
