namespace TalvoVo.Protocol.Models
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Player state data.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public sealed class PlayerStateData
    {
        /// <summary>
        /// Local time on phone.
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
        /// Experience points.
        /// </summary>
        /// <value>Experience.</value>
        [ProtoMember(4, IsRequired = true)]
        public double Experience { get; set; }

        /// <summary>
        /// Attack stat.
        /// </summary>
        /// <value>Attack.</value>
        [ProtoMember(5, IsRequired = true)]
        public int Attack { get; set; }

        /// <summary>
        /// Defense stat.
        /// </summary>
        /// <value>Defense.</value>
        [ProtoMember(6, IsRequired = true)]
        public int Defense { get; set; }

        /// <summary>
        /// Max HP stat.
        /// </summary>
        /// <value>HP.</value>
        [ProtoMember(7, IsRequired = true)]
        public int MaxHP { get; set; }

        /// <summary>
        /// Crit stat.
        /// </summary>
        /// <value>Crit.</value>
        [ProtoMember(8, IsRequired = true)]
        public float CritStat { get; set; }

        /// <summary>
        /// Dodge stat.
        /// </summary>
        /// <value>Dodge.</value>
        [ProtoMember(9, IsRequired = true)]
        public float DodgeStat { get; set; }

        /// <summary>
        /// Combo stat.
        /// </summary>
        /// <value>Combo.</value>
        [ProtoMember(10, IsRequired = true)]
        public float ComboStat { get; set; }
        
        /// <summary>
        /// Array with critHits.
        /// </summary>
        /// <value>Crit hits.</value>
        [ProtoMember(11, IsRequired = true)]
        public bool[] Crit { get; set; }

        /// <summary>
        /// Array with dodge hits.
        /// </summary>
        /// <value>Dodge hits.</value>
        [ProtoMember(12, IsRequired = true)]
        public bool[] Dodge { get; set; }

        /// <summary>
        /// Array with combo hits.
        /// </summary>
        /// <value>Combo hits.</value>
        [ProtoMember(13, IsRequired = true)]
        public bool[] Combo { get; set; }

        /// <summary>
        /// Modificators.
        /// </summary>
        /// <value>Modificators.</value>
        [ProtoMember(14, IsRequired = true)]
        public Modificator[] Modificators { get; set; }

        /// <summary>
        /// Keys to new levels in POS.
        /// </summary>
        /// <value>Keys.</value>
        [ProtoMember(15, IsRequired = true)]
        public int[] KeysToLevels { get; set; }

        /// <summary>
        /// Wins in simulations.
        /// </summary>
        /// <value>Wins.</value>
        [ProtoMember(16, IsRequired = true)]
        public int WinsInSimulations { get; set; }

        /// <summary>
        /// Amount of teleportations.
        /// </summary>
        /// <value>Teleportations.</value>
        [ProtoMember(17, IsRequired = true)]
        public int TeleportationsCount { get; set; }

        /// <summary>
        /// Amount of deaths.
        /// </summary>
        /// <value>Deaths.</value>
        [ProtoMember(18, IsRequired = true)]
        public int DeathCount { get; set; }

        /// <summary>
        /// Save min number of movements in this level.
        /// </summary>
        /// <value>Minimum movements.</value>
        [ProtoMember(19, IsRequired = true)]
        public Dictionary<int, int> MinMovements { get; set; }

        /// <summary>
        /// Last saved element.
        /// </summary>
        /// <value>Last element.</value>
        [ProtoMember(20, IsRequired = true)]
        public int LastLevelInPOS { get; set; }

        /// <summary>
        /// User's progress in POS.
        /// </summary>
        /// <value>Progress.</value>
        [ProtoMember(21, IsRequired = true)]
        public int Progress { get; set; }

        /// <summary>
        /// Gold.
        /// </summary>
        /// <value>Aquired gold.</value>
        [ProtoMember(22, IsRequired = true)]
        public int Gold { get; set; }

        /// <summary>
        /// Number of mobs, killed previously.
        /// </summary>
        /// <value>Killed mobs.</value>
        [ProtoMember(23, IsRequired = true)]
        public int MobKillCount { get; set; }

        /// <summary>
        /// Amount of gold, gained previously.
        /// </summary>
        /// <value>Gold gained.</value>
        [ProtoMember(24, IsRequired = true)]
        public int CurrGold { get; set; }

        /// <summary>
        /// Completed levels.
        /// </summary>
        /// <value>Completed levels.</value>
        [ProtoMember(25, IsRequired = true)]
        public int[] CompletedLevels { get; set; }

        /// <summary>
        /// Struct, describes modificator.
        /// </summary>
        [ProtoContract, Serializable]
        public struct Modificator
        {
            /// <summary>
            /// Name of the modificator.
            /// </summary>
            /// <value>Name.</value>
            [ProtoMember(1, IsRequired = true)]
            public string Name { get; set; }
            
            /// <summary>
            /// Level of the modificator.
            /// </summary>
            /// <value>Level.</value>
            [ProtoMember(2, IsRequired = true)]
            public int Level { get; set; }

            /// <summary>
            /// Health modificator.
            /// </summary>
            /// <value>Health.</value>
            [ProtoMember(3, IsRequired = true)]
            public int HealthInc { get; set; }

            /// <summary>
            /// Defense modificator.
            /// </summary>
            /// <value>Defense.</value>
            [ProtoMember(4, IsRequired = true)]
            public int DefInc { get; set; }

            /// <summary>
            /// Attack modificator.
            /// </summary>
            /// <value>Attack.</value>
            [ProtoMember(5, IsRequired = true)]
            public int AttackInc { get; set; }
            
            /// <summary>
            /// Crit modificator.
            /// </summary>
            /// <value>Crit.</value>
            [ProtoMember(6, IsRequired = true)]
            public float CritInc { get; set; }

            /// <summary>
            /// Combo modificator.
            /// </summary>
            /// <value>Combo.</value>
            [ProtoMember(7, IsRequired = true)]
            public float ComboInc { get; set; }

            /// <summary>
            /// Dodge modificator.
            /// </summary>
            /// <value>Dodge.</value>
            [ProtoMember(8, IsRequired = true)]
            public float DodgeInc { get; set; }

            /// <summary>
            /// Kind of the modificator.
            /// </summary>
            /// <value>Kind.</value>
            [ProtoMember(9, IsRequired = true)]
            public Kind ModsKind { get; set; }

            /// <summary>
            /// Type of the modificator.
            /// </summary>
            /// <value>Type.</value>
            [ProtoMember(10, IsRequired = true)]
            public TypeOfMod ModsType { get; set; }

            /// <summary>
            /// Effect of the modificator.
            /// </summary>
            /// <value>Effect.</value>
            [ProtoMember(11, IsRequired = true)]
            public Effect ModsEffect { get; set; }
            
            /// <summary>
            /// Additional parameters.
            /// </summary>
            /// <value>Legendary base.</value>
            [ProtoMember(12, IsRequired = true)]
            public TypeOfLegendary LegendaryStat { get; set; }
            
            /// <summary>
            /// Level of Upgrade.
            /// </summary>
            /// <value>Level of Upgrade.</value>
            [ProtoMember(13, IsRequired = true)]
            public int Upgrade { get; set; }

            /// <summary>
            /// Array with localized names of all modificators.
            /// </summary>
            public static string[] LocalizedNames = { "Null", "Вампиризм", "Копия атаки", "Пробой защиты", 
                "Многозадачность", "Цепная реакция", "Резидент", "Зарядка", "Перенос питания", "Бэкап", "Конденсатор",
                "Смещение", "Кумулятивность", "Проводимость", "Облако", "Резерв", "DoS" };

            /// <summary>
            /// Enum of modificators' types.
            /// </summary>
            public enum TypeOfMod
            {
                /// <summary>
                /// Defence spec.
                /// </summary>
                LogicBomb = 0,

                /// <summary>
                /// Defence spec.
                /// </summary>
                Virus,

                /// <summary>
                /// Defence spec.
                /// </summary>
                RootKit,

                /// <summary>
                /// Defence spec.
                /// </summary>
                Exploit,

                /// <summary>
                /// Attack spec.
                /// </summary>
                Trojan,

                /// <summary>
                /// Attack spec.
                /// </summary>
                Networm,

                /// <summary>
                /// Attack spec.
                /// </summary>
                BackDoor,

                /// <summary>
                /// Attack spec.
                /// </summary>
                Dropper,
                
                /// <summary>
                /// Universal.
                /// </summary>
                Antivirus,

                /// <summary>
                /// Universal.
                /// </summary>
                FireWall,

                /// <summary>
                /// Universal.
                /// </summary>
                Heuristic,

                /// <summary>
                /// Universal.
                /// </summary>
                SandBox,

                /// <summary>
                /// Universal. Only 1 can be used simultaniously.
                /// </summary>
                Emulated,

                /// <summary>
                /// Universal. Only 1 can be used simultaniously.
                /// </summary>
                Signature,

                /// <summary>
                /// Universal. Only 1 can be used simultaniously.
                /// </summary>
                Proactive,

                /// <summary>
                /// Universal. Does not give crystal.
                /// </summary>
                Virtual
            }

            /// <summary>
            /// Enum of mod's kind.
            /// </summary>
            public enum Kind
            {
                /// <summary>
                /// Empty constructor case.
                /// </summary>
                NaN = 0,

                /// <summary>
                /// Used for hard mods.
                /// </summary>
                Hard = 1,

                /// <summary>
                /// Used for soft mods.
                /// </summary>
                Soft = 2,
            }

            /// <summary>
            /// Describes all legendary types of material.
            /// </summary>
            public enum TypeOfLegendary
            {
                /// <summary>
                /// Basic.
                /// </summary>
                Base,

                /// <summary>
                /// Legendary.
                /// </summary>
                Legendary,

                /// <summary>
                /// Super Legendary.
                /// </summary>
                SuperLegendary
            }

            /// <summary>
            /// All effects for mods.
            /// </summary>
            public enum Effect
            {
                /// <summary>
                /// Empty.
                /// </summary>
                Null = 0,

                /// <summary>
                /// Vampirizm.
                /// </summary>
                Leech = 1,

                /// <summary>
                /// Copy damage.
                /// </summary>
                Copy = 2,

                /// <summary>
                /// +10% crit.
                /// </summary>
                Piercer = 3,

                /// <summary>
                /// +10% cobmo.
                /// </summary>
                Hypertread = 4,

                /// <summary>
                /// + 10% dodge.
                /// </summary>
                Chain = 5,

                /// <summary>
                /// + 0.125% hp.
                /// </summary>
                TSR = 6,

                /// <summary>
                /// - 10% HP +0.1% crit.
                /// </summary>
                Recharge = 7,

                /// <summary>
                /// - 10% HP +0.1% combo.
                /// </summary>
                Enrage = 8,

                /// <summary>
                /// - 10% HP +0.1% dodge.
                /// </summary>
                Backup = 9,

                /// <summary>
                /// HP -10%, def +30%.
                /// </summary>
                Capacitor = 10,

                /// <summary>
                /// HP +5%, crit +0.25%, combo +0.25%, -10% dodge.
                /// </summary>
                Bias = 11,

                /// <summary>
                /// Crit hits 2 turns instead of one. Crit -10%.
                /// </summary>
                Cumulative = 12,

                /// <summary>
                /// Combo hits 2 times instead of 1. Combo -10%.
                /// </summary>
                Conduction = 13,

                /// <summary>
                /// Dodge lasts 2 turns. Dodge -30%.
                /// </summary>
                Cloud = 14,

                /// <summary>
                /// Additional 10% HP if HP is full. Else HP -1%.
                /// </summary>
                Reserve = 15,

                /// <summary>
                /// -1% HP, +10% crit, HP reduces by 10% when dodged.
                /// </summary>
                DoS = 16                
            }
        }

        #region Public Static Methods

        /// <summary>
        /// Merge conflicting state data.
        /// </summary>
        /// <param name="state1">Old state.</param>
        /// <param name="state2">New state.</param>
        /// <returns>Resolved state.</returns>
        public static PlayerStateData ResolveCollision(PlayerStateData state1, PlayerStateData state2)
        {
            return (state2.Experience > state1.Experience) ? state2 : state1;
        }
        #endregion
    }
}
