namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;

    /// <summary>
    /// Load client data response.
    /// </summary>
    [ProtoContract]
    public class LoadClientDataResponse : ResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Name of the value.
        /// </summary>
        /// <value>Variable name.</value>
        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }
        
        /// <summary>
        /// Stored value.
        /// </summary>
        /// <value>Value.</value>
        [ProtoMember(2)] // No IsRequired flag due to allowed null value
        public byte[] Value { get; set; }
        
        #endregion
    }
}
