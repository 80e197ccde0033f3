namespace TalvoVo.Protocol.Models
{
    using System;
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;

    /// <summary>
    /// Client's authentication response.
    /// </summary>
    [Obsolete("As of protocol version 0.8.0 game client does not use stateful connections.")]
    [ProtoContract]
    public class AuthenticationResponse : ResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Session id that given to user. 
        /// </summary>
        /// <value>Personal session id.</value>
        [ProtoMember(1)]
        public Guid GivenSessionId { get; set; }

        /// <summary>
        /// Connection timeout in seconds.
        /// </summary>
        /// <value>Connection timeout.</value>
        [ProtoMember(2)]
        public uint ConnectionTimeout { get; set; }

        #endregion
    }
}
