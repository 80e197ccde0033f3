namespace SelvaVex.NetworkClient.Dto
{
    /// <summary>
    /// Base of every message sent between a client and the server.
    /// </summary>
    public class MessageBase
    {
        #region Properties

        /// <summary>
        /// Protocol version of the sender.
        /// </summary>
        public VersionInfo ProtocolVersion { get; set; }

        #endregion
    }
}
