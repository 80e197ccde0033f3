namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;

    /// <summary>
    /// Load client data.
    /// </summary>
    [ProtoContract]
    public class LoadClientDataRequest : RequestBase
    {
        #region Public Properties

        /// <summary>
        /// Name of the variable that should be loaded.
        /// </summary>
        /// <value>Key name.</value>
        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }

        #endregion
    }
}
