/*
 * Holds the player's saved profile: nickname, five attributes, data point and crystal balances,
 * best score and distance, tutorial flags, gear loadout and supply flags. The constructor and
 * SetDefaultValues put it into a fresh-profile state. Player reads the attributes when a level
 * starts and writes points, records and supply snapshots back when it ends.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg
{
    /// <summary>
    /// Class used to store the persistent data from a player
    /// </summary>
    public class PlayerData
    {
        /// <summary>
        /// Starting attribute levels for a new profile, passed to PlayerAttribute in
        /// SetDefaultValues.
        /// </summary>
        public const byte DEFAULT_SHIELD = 2;
        public const byte DEFAULT_SHIELD_REGEN = 1;
        public const byte DEFAULT_PROPELLANT = 1;
        public const byte DEFAULT_PROPELLANT_REGEN = 1;
        public const byte DEFAULT_HEALTH = 2;

        public const byte INITIAL_MAX_PULSES = 5;
        public const byte NICKNAME_MAX_CHARACTERS = 15;
        public const string DEFAULT_NICKNAME = "Alronia Guest";

        public string Nickname;
        public IPlayerAttribute Health;
        public IPlayerAttribute Shield;
        public IPlayerAttribute ShieldRegen;
        public IPlayerAttribute Propellant;
        public IPlayerAttribute PropellantRegen;

        /// <summary>
        /// Data points for a run; Player resets it when loading and sets it to the run total when
        /// saving.
        /// </summary>
        public CoinManager DataPointManager = new CoinManager();
        public CoinManager CrystalsManager = new CoinManager();
        public SafeUInt HighestDataPoints = new SafeUInt();
        public SafeUInt LongerDistance = new SafeUInt();

        public bool HasMadeTutorial;
        public bool HasMadeTutorialJourney;

        /// <summary>
        /// One byte id per gear type; SetDefaultValues stores byte.MaxValue for each of the three
        /// types, and Player passes these ids to PlayerGears.SetGear and GearFactory.
        /// </summary>
        public Dictionary<GearType, byte> EquippedGears = new Dictionary<GearType, byte>(); //Buff
        public Dictionary<GearType, List<byte>> OwnedGears = new Dictionary<GearType, List<byte>>();

        /// <summary>
        /// One flag per supply. The second array is a copy made by Player.SaveData whenever a new
        /// highest data point total is reached, so both arrays must keep the same length.
        /// </summary>
        public bool[] EquippedSupplies = new bool[8];
        public bool[] EquippedSuppliesHighestDataPoints = new bool[8];

        /// <summary>
        /// Constructor of the class. 
        /// </summary>
        public PlayerData()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Sets the default values on the PlayerData class.
        /// </summary>
        public void SetDefaultValues()
        {
            // Clearing first lets this run again on a used object without Add throwing on a
            // duplicate key.
            EquippedGears.Clear();
            OwnedGears.Clear();

            //Atribuição de Buff Vazios
            EquippedGears.Add(GearType.POWERUP, byte.MaxValue);
            EquippedGears.Add(GearType.STATS, byte.MaxValue);
            EquippedGears.Add(GearType.WEAPON, byte.MaxValue);

            //Limpando Listas
            OwnedGears.Add(GearType.POWERUP, new List<byte>());
            OwnedGears.Add(GearType.STATS, new List<byte>());
            OwnedGears.Add(GearType.WEAPON, new List<byte>());

            DataPointManager.SetValue(new SafeUInt());
            CrystalsManager.SetValue(new SafeUInt());

            HighestDataPoints = new SafeUInt();
            LongerDistance = new SafeUInt();

            Nickname = DEFAULT_NICKNAME;
            Health = new PlayerAttribute(DEFAULT_HEALTH); 
            Shield = new PlayerAttribute(DEFAULT_SHIELD);
            Propellant = new PlayerAttribute(DEFAULT_PROPELLANT);
            PropellantRegen = new PlayerAttribute(DEFAULT_PROPELLANT_REGEN);
            ShieldRegen = new PlayerAttribute(DEFAULT_SHIELD_REGEN);

            // Only HasMadeTutorial is reset here; HasMadeTutorialJourney, EquippedSupplies and
            // EquippedSuppliesHighestDataPoints keep their current values.
            HasMadeTutorial = false;
        }

        /// <summary>
        /// A one-line summary for logs; the attribute values print through GetValue.
        /// </summary>
        public override String ToString()
        {
            return "{ " +
                "Nickname: " + Nickname + ", " + 
                "LongerDistance: " + LongerDistance + ", " +
                "HighestDataPoints: " + HighestDataPoints + ", " +
                "Health: " + Health.GetValue() + ", " +
                "Shield: " + Shield.GetValue() + ", " +
                "Propellant: " + Propellant.GetValue() + ", " +
                "DataPoints: " + DataPointManager.Coins + ", " +
                "Crystals: " + CrystalsManager.Coins +
								" }";
        }
    }
}
