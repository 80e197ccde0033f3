namespace TalvoVo.Protocol.Models
{
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;
    using System;

    /// <summary>
    /// Player state short request.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public sealed class LoadPlayerShortStateRequest : RequestBase
    {
    }
}
