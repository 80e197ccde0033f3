namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;
    using System;

    /// <summary>
    /// Load player state response.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public sealed class LoadPlayerStateResponse : ResponseBase
    {
        /// <summary>
        /// Player state.
        /// </summary>
        /// <value>State.</value>
        [ProtoMember(1, IsRequired = true)]
        public PlayerStateData PlayerState { get; set; }
    }
}
