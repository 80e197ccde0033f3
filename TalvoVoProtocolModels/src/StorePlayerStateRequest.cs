namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;
    using System;

    /// <summary>
    /// Request to store player state.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public sealed class StorePlayerStateRequest : RequestBase
    {
        /// <summary>
        /// Stored player state.
        /// </summary>
        /// <value>Player state.</value>
        [ProtoMember(1)]
        public PlayerStateData PlayerState { get; set; }
    }
}
