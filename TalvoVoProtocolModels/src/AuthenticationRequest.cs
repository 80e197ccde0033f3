namespace TalvoVo.Protocol.Models
{
    using System;
    using SelvaVex.NetworkClient.Dto;
    using ProtoBuf;

    /// <summary>
    /// Client's authentication request.
    /// </summary>
    /// <remarks>
    /// Session authentication should be valid for a whole session life time or during user interactions.
    /// </remarks>
    [Obsolete("As of protocol version 0.8.0 game client does not use stateful connections.")]
    [ProtoContract]
    public class AuthenticationRequest : RequestBase
    {
        #region Public Properties

        /// <summary>
        /// User email.
        /// </summary>
        /// <value>E-mail.</value>
        [ProtoMember(1)]
        public string ClientEmail { get; set; }

        /// <summary>
        /// Device id.
        /// </summary>
        /// <remarks>
        /// Android SSAID, iOS proprietary.
        /// </remarks>
        /// <value>Device id.</value>
        [ProtoMember(2)]
        public string DeviceId { get; set; }

        #endregion
    }
}
