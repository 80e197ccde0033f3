namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;
    using System;

    /// <summary>
    /// Load player state.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public sealed class LoadPlayerStateRequest : RequestBase
    {
    }
}
