namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;

    /// <summary>
    /// Store client data.
    /// </summary>
    [ProtoContract]
    public class StoreClientDataRequest : RequestBase
    {
        #region Public Properties

        /// <summary>
        /// Name of the variable in PlayerPrefs.
        /// </summary>
        /// <value>Name.</value>
        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Value to save.
        /// </summary>
        /// <value>Value.</value>
        [ProtoMember(2)] // No IsRequired!
        public byte[] Value { get; set; }

        #endregion
    }
}
