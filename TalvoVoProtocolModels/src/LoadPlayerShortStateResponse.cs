namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;
    using System;

    /// <summary>
    /// Player state short response.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public sealed class LoadPlayerShortStateResponse : ResponseBase
    {
        /// <summary>
        /// Short player state data.
        /// </summary>
        /// <value>State data.</value>
        [ProtoMember(1)]
        public PlayerStateShortData ShortData { get; set; }
    }
}
