/*
 * Packs a player's ranking-relevant data into a fixed-size byte record and restores it. The record
 * holds version, best distance, three equipped gears, the supply flags and five attributes. Build
 * and Read walk the same field order through SaveBuilder, each call returning the next write or
 * read position. Read has to mirror Build exactly, because the record carries no field markers.
 */
using System;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.PlayerPkg.Supplies;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg {
    public class RankingSaveBuilder {
        
        private const ushort CURRENT_VERSION = 1;
        /// <summary>
        /// 2 + 4 + 3 + 1 + 5 = 15 bytes. Any field added to Build or Read has to be added here too.
        /// </summary>
        private const ushort BYTES_LENGHT = sizeof(ushort) + sizeof(uint) + /*3 gears*/ (sizeof(byte) * 3) + sizeof(byte) + /*5 attribute values*/ (sizeof(byte) * 5);

        public static byte[] Build(PlayerData data) {
            var save = new byte[BYTES_LENGHT];
            var currentPos = 0;

            currentPos = SaveBuilder.Write(save, currentPos, CURRENT_VERSION);
            currentPos = SaveBuilder.Write(save, currentPos, data.LongerDistance.GetValue());
            currentPos = SaveBuilder.Write(save, currentPos, data.EquippedGears[GearType.WEAPON]);
            currentPos = SaveBuilder.Write(save, currentPos, data.EquippedGears[GearType.STATS]);
            currentPos = SaveBuilder.Write(save, currentPos, data.EquippedGears[GearType.POWERUP]);
            // The equipped-supply flags are packed into a single byte with ToByte. Read turns that
            // byte back into the array with ToBoolArray.
            currentPos = SaveBuilder.Write(save, currentPos, SaveBuilder.ToByte(data.EquippedSuppliesHighestDataPoints));
            // Attributes are unwrapped twice to reach their stored value. The layout size counts
            // each one as a single byte.
            currentPos = SaveBuilder.Write(save, currentPos, data.Health.GetValue().GetValue());
            currentPos = SaveBuilder.Write(save, currentPos, data.Shield.GetValue().GetValue());
            currentPos = SaveBuilder.Write(save, currentPos, data.Propellant.GetValue().GetValue());
            currentPos = SaveBuilder.Write(save, currentPos, data.PropellantRegen.GetValue().GetValue());
            currentPos = SaveBuilder.Write(save, currentPos, data.ShieldRegen.GetValue().GetValue());

            // The record goes through CryptData, which keeps the two version bytes plain.
            save = SaveBuilder.CryptData(save);

            return save;
        }

        public static void Read(PlayerData data, byte[] save) {
            // A null array fails immediately, before any read is attempted.
            if (save == null)
                throw new UnityEngine.UnityException("Array não pode ser nulo para ler as informações do save!");
            var currentPos = 0;
            ushort version;
            // The version is read from the raw array before decryption, then reading continues at
            // position 2 of the decrypted bytes.
            currentPos = SaveBuilder.Read(save, currentPos, out version);
            save = SaveBuilder.DecryptData(save);

            uint longestDistance;
            byte equippedWeaponGear, equippedStatsGear, equippedPowerupGear;
            byte equippedSupplies;
            byte health;
            byte shield;
            byte propellantCount;
            byte propellantRechargeSpeed;
            byte extraShieldRecharge;
            currentPos = SaveBuilder.Read(save, currentPos, out longestDistance);
            currentPos = SaveBuilder.Read(save, currentPos, out equippedWeaponGear);
            currentPos = SaveBuilder.Read(save, currentPos, out equippedStatsGear);
            currentPos = SaveBuilder.Read(save, currentPos, out equippedPowerupGear);
            currentPos = SaveBuilder.Read(save, currentPos, out equippedSupplies);
            currentPos = SaveBuilder.Read(save, currentPos, out health);
            currentPos = SaveBuilder.Read(save, currentPos, out shield);
            currentPos = SaveBuilder.Read(save, currentPos, out propellantCount);
            currentPos = SaveBuilder.Read(save, currentPos, out propellantRechargeSpeed);
            currentPos = SaveBuilder.Read(save, currentPos, out extraShieldRecharge);

            // OwnedGears are emptied because the record does not carry them. EquippedGears are
            // cleared so that only the three slots read here remain.
            data.OwnedGears.Clear();
            data.EquippedGears.Clear();
            data.LongerDistance = new SafeUInt(longestDistance);
            data.EquippedGears[GearType.WEAPON] = equippedWeaponGear;
            data.EquippedGears[GearType.STATS] = equippedStatsGear;
            data.EquippedGears[GearType.POWERUP] = equippedPowerupGear;
            data.EquippedSuppliesHighestDataPoints = SaveBuilder.ToBoolArray(equippedSupplies);

            // Each attribute is rebuilt from its single stored byte, replacing the previous
            // attribute objects.
            data.Health = new PlayerAttribute(health);
            data.Shield = new PlayerAttribute(shield);
            data.Propellant = new PlayerAttribute(propellantCount);
            data.PropellantRegen = new PlayerAttribute(propellantRechargeSpeed);
            data.ShieldRegen = new PlayerAttribute(extraShieldRecharge);
        }
    }
}
