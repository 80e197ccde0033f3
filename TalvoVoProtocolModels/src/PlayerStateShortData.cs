namespace TalvoVo.Protocol.Models
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// Class, describes all state of player in nutshell.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public sealed class PlayerStateShortData
    {
        /// <summary>
        /// Last date player updated state.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Skin for cube.
        /// </summary>
        /// <value>Skin.</value>
        [ProtoMember(2, IsRequired = true)]
        public int Skin { get; set; }

        /// <summary>
        /// Current user level.
        /// </summary>
        /// <value>Level.</value>
        [ProtoMember(3, IsRequired = true)]
        public int Level { get; set; }

        /// <summary>
        /// Attack stat.
        /// </summary>
        /// <value>Attack.</value>
        [ProtoMember(4, IsRequired = true)]
        public int Attack { get; set; }

        /// <summary>
        /// Defense stat.
        /// </summary>
        /// <value>Defense.</value>
        [ProtoMember(5, IsRequired = true)]
        public int Defense { get; set; }

        /// <summary>
        /// Max HP stat.
        /// </summary>
        /// <value>HP.</value>
        [ProtoMember(6, IsRequired = true)]
        public int MaxHP { get; set; }

        /// <summary>
        /// Amount of gold user has.
        /// </summary>
        /// <value>Gold.</value>
        [ProtoMember(7, IsRequired = true)]
        public int Gold { get; set; }
    }
}
