/*
 * Turns a player's saved progress into a fixed 80-byte record, encrypts it, and later restores it
 * into a PlayerData object. Build writes each field in a set order through the Write overloads,
 * each of which returns the next offset. It then appends a weighted checksum and passes the buffer
 * to CryptData, which encrypts everything after the two-byte version with a Rijndael key and IV
 * derived from a fixed password and salt. Read reverses this: it takes the version from the clear
 * prefix, decrypts, and reads the same fields in the same order through the Read overloads. It
 * copies them into PlayerData only once the recomputed checksum matches, so field order and widths
 * in Build and Read must stay in step. ToString and ToBytes convert the encrypted record to and
 * from Base64 text.
 */
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Security;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg
{
    /// <summary>
    /// Runs a whole byte array through a symmetric algorithm's encryptor or decryptor in one pass;
    /// the caller supplies and disposes the configured algorithm.
    /// </summary>
    class EncryptUtils
    {
        public static byte[] EncryptBytes(SymmetricAlgorithm alg, byte[] message)
        {
            // A null or empty message is returned unchanged before the algorithm is checked, so
            // even a null algorithm does not throw here and no padding block is produced.
            if (message == null || message.Length == 0)
                return message;
            if (alg == null)
                throw new ArgumentNullException("alg");
            using (MemoryStream ms = new MemoryStream())
            {
                using (ICryptoTransform enc = alg.CreateEncryptor())
                {
                    using (CryptoStream stream = new CryptoStream(ms, enc, CryptoStreamMode.Write))
                    {
                        stream.Write(message, 0, message.Length);
                        // FlushFinalBlock pads and writes the last block, so the MemoryStream is
                        // read only after it; reading earlier would leave out the final block.
                        stream.FlushFinalBlock();
                        return ms.ToArray();
                    }
                }
            }
        }

        public static byte[] DecryptBytes(SymmetricAlgorithm alg, byte[] message)
        {
            if (message == null || message.Length == 0)
                return message;
            if (alg == null)
                throw new ArgumentNullException("alg");
            using (MemoryStream ms = new MemoryStream())
            {
                using (ICryptoTransform dec = alg.CreateDecryptor())
                {
                    using (CryptoStream stream = new CryptoStream(ms, dec, CryptoStreamMode.Write))
                    {
                        stream.Write(message, 0, message.Length);
                        // On decryption FlushFinalBlock checks and strips the padding, so input
                        // encrypted with another key or IV usually fails here with a
                        // CryptographicException.
                        stream.FlushFinalBlock();
                        return ms.ToArray();
                    }
                }
            }
        }
    }

    public class SaveBuilder
    {
        /// <summary>
        /// Stored unencrypted as the first two bytes of every save; Read uses it to decide which
        /// tutorial fields follow the nickname.
        /// </summary>
        const ushort CURRENT_VERSION = 3;
        /// <summary>
        /// Size of the unencrypted record as Read expects it: 2 version + 8 time + 4×4 counters +
        /// 3×8 gear masks + 3 equipped + 2 supply + 5 attribute + 1 name length + 15 name + 2
        /// tutorial + 2 checksum = 80.
        /// </summary>
        const ushort BYTES_LENGHT = 80;

        private const string ENCRYPT_PASSWORD = "SAVE_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Together with the password, the salt makes every GenerateRijndael call derive the same
        /// key and IV, which is what lets Read decrypt what Build wrote.
        /// </summary>
        private static readonly byte[] SALT = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public static byte[] Build(PlayerData data)
        {
            // The new buffer starts zeroed, so its last two bytes are still zero when the checksum
            // is computed; Read clears the same two bytes to reproduce that state.
            byte[] save = new byte[BYTES_LENGHT];
            int offset = 0;

            //Version 
            offset = Write(save, offset, CURRENT_VERSION);

            //Time                     
            offset = Write(save, offset, DateTime.Now.ToBinary());

            //DataPoints
            offset = Write(save, offset, data.DataPointManager.Coins.GetValue());

            //Crystals
            offset = Write(save, offset, data.CrystalsManager.Coins.GetValue());
            
            //Highest data points
            offset = Write(save, offset, data.HighestDataPoints.GetValue());

            //Longer distance
            offset = Write(save, offset, data.LongerDistance.GetValue());
            
            //Owned gears - 3 longs
            offset = Write(save, offset, ToLong(data.OwnedGears[GearType.WEAPON]));
            offset = Write(save, offset, ToLong(data.OwnedGears[GearType.STATS]));
            offset = Write(save, offset, ToLong(data.OwnedGears[GearType.POWERUP]));

            //Equipped gears - 3 bytes
            offset = Write(save, offset, data.EquippedGears[GearType.WEAPON]);
            offset = Write(save, offset, data.EquippedGears[GearType.STATS]);
            offset = Write(save, offset, data.EquippedGears[GearType.POWERUP]);

            //Supplies - 2 byte
            offset = Write(save, offset, ToByte(data.EquippedSupplies));
            offset = Write(save, offset, ToByte(data.EquippedSuppliesHighestDataPoints));

            // Player Attributes - 5 bytes
            offset = Write(save, offset, data.Health.GetValue().GetValue());
            offset = Write(save, offset, data.Shield.GetValue().GetValue());
            offset = Write(save, offset, data.Propellant.GetValue().GetValue());
            offset = Write(save, offset, data.PropellantRegen.GetValue().GetValue());
            offset = Write(save, offset, data.ShieldRegen.GetValue().GetValue());

            //nickname - 15 bytes
            offset = Write(save, offset, (byte)data.Nickname.Length);
            // Always takes 15 bytes whatever the length written above; Read uses that length byte
            // to take the real characters and skips the rest.
            offset = Write(save, offset, data.Nickname);            

            //tutorial - 2 bytes            
            offset = Write(save, offset, Convert.ToByte(data.HasMadeTutorial));
            offset = Write(save, offset, Convert.ToByte(data.HasMadeTutorialJourney));

            //Salvar o checksum
            ushort checksum = CalculateChecksum(save);
            offset = Write(save, offset, checksum);

            // The result is 82 bytes: the two version bytes in clear, plus 78 bytes that the
            // default PKCS7 padding on 16-byte blocks grows to 80.
            save = CryptData(save);

            return save;
        }

        /// <summary>
        /// Leaves the first two bytes unencrypted so the version can be read before decryption; an
        /// input shorter than two bytes makes the first allocation throw.
        /// </summary>
        public static byte[] CryptData(byte[] saveData)
        {
            byte[] modifyedSaveData = new byte[saveData.Length - 2];
            Array.Copy(saveData, 2, modifyedSaveData, 0, modifyedSaveData.Length);

            using (RijndaelManaged rijAlg = GenerateRijndael())
            {
                modifyedSaveData = EncryptUtils.EncryptBytes(rijAlg, modifyedSaveData);
            }

            byte[] finalSaveData = new byte[modifyedSaveData.Length + 2];
            finalSaveData[0] = saveData[0];
            finalSaveData[1] = saveData[1];
            Array.Copy(modifyedSaveData, 0, finalSaveData, 2, modifyedSaveData.Length);

            return finalSaveData;
        }

        /// <summary>
        /// Derives a 256-bit key and then a 128-bit IV from consecutive output of the same PBKDF2
        /// stream; the caller disposes the returned instance.
        /// </summary>
        private static RijndaelManaged GenerateRijndael()
        {
            RijndaelManaged rijAlg = new RijndaelManaged();
            using (Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(ENCRYPT_PASSWORD, SALT))
            {
                rijAlg.Key = rfc.GetBytes(32);
                rijAlg.IV = rfc.GetBytes(16);
            }
            return rijAlg;
        }

        /// <summary>
        /// Mirrors CryptData: the two clear bytes are put back in front, so the decrypted buffer
        /// keeps the offsets Build used.
        /// </summary>
        public static byte[] DecryptData(byte[] saveData)
        {
            byte[] modifyedSaveData = new byte[saveData.Length - 2];
            Array.Copy(saveData, 2, modifyedSaveData, 0, modifyedSaveData.Length);

            using (RijndaelManaged rijAlg = GenerateRijndael())
            {
                modifyedSaveData = EncryptUtils.DecryptBytes(rijAlg, modifyedSaveData);
            }

            byte[] decySave = new byte[modifyedSaveData.Length + 2];
            decySave[0] = saveData[0];
            decySave[1] = saveData[1];
            Array.Copy(modifyedSaveData, 0, decySave, 2, modifyedSaveData.Length);

            return decySave;
        }

        /// <summary>
        /// Weights each byte by its index times 0.512, sums in double precision, reduces modulo
        /// 65535 and truncates. Byte 0 has weight zero and never counts. For example, a 3 at index
        /// 1 adds 1.536 and a 10 at index 5 adds 25.6, giving 27.136, which becomes 27.
        /// </summary>
        private static ushort CalculateChecksum(byte[] data)
        {
            double checksum = 0;

            for (int i = 0; i < data.Length; i++)
                checksum += data[i] * i * 0.512;

            return (ushort) (checksum % ushort.MaxValue);
        }

        /// <summary>
        /// Copies the ASCII bytes into a zero-filled 15-byte field, so shorter names are padded
        /// with zeros; characters outside ASCII become '?', and more than 15 bytes makes Array.Copy
        /// throw.
        /// </summary>
        public static int Write(byte[] save, int offset, string value)
        {
            byte[] vet = Encoding.ASCII.GetBytes(value);
            byte[] vetToWrite = new byte[15];
            Array.Copy(vet, 0, vetToWrite, 0, vet.Length);
            Array.Copy(vetToWrite, 0, save, offset, vetToWrite.Length);
            return offset + vetToWrite.Length;
        }

        public static int Write(byte[] save, int offset, byte value)
        {
            byte[] vet = new byte[]
            {
                value
            };
            Array.Copy(vet, 0, save, offset, vet.Length);
            return offset + vet.Length;
        }

        public static int Write(byte[] save, int offset, ushort value)
        {
            // The numeric overloads write in BitConverter's platform byte order, the same order
            // the matching Read overloads decode.
            byte[] vet = BitConverter.GetBytes(value);
            Array.Copy(vet, 0, save, offset, vet.Length);
            return offset + vet.Length;
        }

        public static int Write(byte[] save, int offset, uint value)
        {
            byte[] vet = BitConverter.GetBytes(value);
            Array.Copy(vet, 0, save, offset, vet.Length);
            return offset + vet.Length;
        }

        public static int Write(byte[] save, int offset, ulong value)
        {
            byte[] vet = BitConverter.GetBytes(value);
            Array.Copy(vet, 0, save, offset, vet.Length);
            return offset + vet.Length;
        }
        
        public static int Write(byte[] save, int offset, long value)
        {
            byte[] vet = BitConverter.GetBytes(value);
            Array.Copy(vet, 0, save, offset, vet.Length);
            return offset + vet.Length;
        }

        /// <summary>
        /// Sets one bit per listed position and uses only the low six bits, so 64 lands on bit 0
        /// and duplicates collapse; for example [0, 3] gives 9.
        /// </summary>
        public static ulong ToLong(List<byte> positions)
        {
            ulong mask = 0;
            foreach (byte pos in positions)
                mask |= (ulong)1 << (pos & 0x3F);
            return mask;
        }

        /// <summary>
        /// BitArray puts element 0 in the lowest bit, so {true, false, true} gives 5; more than
        /// eight flags do not fit the one-byte target and CopyTo throws.
        /// </summary>
        public static byte ToByte(bool[] positions)
        {
            BitArray b = new BitArray(positions);
            byte[] bytes = new byte[1];
            b.CopyTo(bytes, 0);

            return bytes[0];
        }

        /// <summary>
        /// Fills data only after the checksum matches; on a mismatch it logs and returns, leaving
        /// every field of data as it was.
        /// </summary>
        public static void Read(PlayerData data, byte[] save)
        {
            if (save == null)
                throw new UnityException("Array não pode ser nulo para ler as informações do save!");

            int offset = 0;

            //Check version
            ushort version;
            // The version comes from the clear prefix before decryption; offset is now 2, which
            // still lines up because DecryptData puts those two bytes back in front.
            offset = Read(save, offset, out version);

            save = DecryptData(save);

            long SaveTime;
            uint DataPoints;
            uint Crystals;
            uint HighestDataPoints;
            uint LongerDistance;
            ulong OwnedGears_WEAPON;
            ulong OwnedGears_STATS;
            ulong OwnedGears_POWERUP;
            byte EquippedGears_WEAPON;
            byte EquippedGears_STATS;
            byte EquippedGears_POWERUP;
            byte EquippedSupplies;
            byte EquippedSuppliesHighestDataPoints;
            byte Health;            
            byte Shield;
            byte Propellant;
            byte PropellantRegen;
            byte ShieldRegen;
            byte NicknameLength;
            string Nickname;
            
            bool HasMadeTutorial;
            bool HasMadeTutorialJourney;

            //Read
            offset = Read(save, offset, out SaveTime);
            offset = Read(save, offset, out DataPoints);
            offset = Read(save, offset, out Crystals);
            offset = Read(save, offset, out HighestDataPoints);
            offset = Read(save, offset, out LongerDistance);
            offset = Read(save, offset, out OwnedGears_WEAPON);
            offset = Read(save, offset, out OwnedGears_STATS);
            offset = Read(save, offset, out OwnedGears_POWERUP);
            offset = Read(save, offset, out EquippedGears_WEAPON);
            offset = Read(save, offset, out EquippedGears_STATS);
            offset = Read(save, offset, out EquippedGears_POWERUP);
            offset = Read(save, offset, out EquippedSupplies);
            offset = Read(save, offset, out EquippedSuppliesHighestDataPoints);            
            offset = Read(save, offset, out Health);            
            offset = Read(save, offset, out Shield);
            offset = Read(save, offset, out Propellant);
            offset = Read(save, offset, out PropellantRegen);
            offset = Read(save, offset, out ShieldRegen);
            offset = Read(save, offset, out NicknameLength);            
            offset = Read(save, offset, out Nickname, NicknameLength);            
            // Skips the zero padding of the fixed 15-byte nickname field; with a length of 6 the
            // offset moves from 67 to 76.
            offset += 15 - NicknameLength;
            // Saves older than version 2 end at the nickname, so both tutorial flags are inferred
            // from the stored propellant count; version 2 has one flag that also stands for the
            // journey tutorial; version 3 stores both.
            if (version >= 2)
            {
                byte tutorialFlag;
                offset = Read(save, offset, out tutorialFlag);
                HasMadeTutorial = Convert.ToBoolean(tutorialFlag);
                if (version >= 3)
                {
                    offset = Read(save, offset, out tutorialFlag);
                    HasMadeTutorialJourney = Convert.ToBoolean(tutorialFlag);
                }
                else
                {
                    HasMadeTutorialJourney = HasMadeTutorial;
                }
            }
            else
            {
                HasMadeTutorial = Propellant > 1;
                HasMadeTutorialJourney = Propellant > 1;
            }

            ushort checksum;
            offset = Read(save, offset, out checksum);

            //Calculate checksum for validation
            byte[] check = new byte[save.Length];
            Array.Copy(save, check, check.Length);
            // In a current save the last two bytes hold the checksum, and they were zero when it
            // was computed, so clearing them restores the buffer that was summed.
            check[check.Length - 1] = 0;
            check[check.Length - 2] = 0;
            ushort checksumActual = CalculateChecksum(check);
            if (checksum != checksumActual)
            {
                Debug.Log("Actual " + checksum + " - " + checksumActual);
                Debug.Log("Savefile corrupted");
                return;
            }

            //Recover
            data.Health = new PlayerAttribute(Health);
            data.Shield = new PlayerAttribute(Shield);
            data.Propellant = new PlayerAttribute(Propellant);
            data.PropellantRegen = new PlayerAttribute(PropellantRegen);
            data.ShieldRegen = new PlayerAttribute(ShieldRegen);
            // Clearing first drops any gear entries not in the save before the three saved types
            // are set.
            data.OwnedGears.Clear();
            data.EquippedGears.Clear();
            data.DataPointManager.SetValue(new SafeUInt(DataPoints));
            data.CrystalsManager.SetValue(new SafeUInt(Crystals));
            data.HighestDataPoints = new SafeUInt(HighestDataPoints);
            data.LongerDistance = new SafeUInt(LongerDistance);
            data.OwnedGears[GearType.WEAPON] = ToList(OwnedGears_WEAPON);
            data.OwnedGears[GearType.STATS] = ToList(OwnedGears_STATS);
            data.OwnedGears[GearType.POWERUP] = ToList(OwnedGears_POWERUP);
            data.EquippedGears[GearType.WEAPON] = EquippedGears_WEAPON;
            data.EquippedGears[GearType.STATS] = EquippedGears_STATS;
            data.EquippedGears[GearType.POWERUP] = EquippedGears_POWERUP;
            data.EquippedSupplies = ToBoolArray(EquippedSupplies);
            data.EquippedSuppliesHighestDataPoints = ToBoolArray(EquippedSuppliesHighestDataPoints);
            data.Nickname = Nickname;
            data.HasMadeTutorial = HasMadeTutorial;
            data.HasMadeTutorialJourney = HasMadeTutorialJourney;
        }

        public static int Read(byte[] save, int offset, out string value, byte length)
        {
            byte[] vet = new byte[length];
            Array.Copy(save, offset, vet, 0, vet.Length);
            value = System.Text.Encoding.ASCII.GetString(vet);
            return offset + vet.Length;
        }

        public static int Read(byte[] save, int offset, out byte value)
        {
            byte[] vet = new byte[1];
            Array.Copy(save, offset, vet, 0, vet.Length);
            value = vet[0];
            return offset + vet.Length;
        }

        public static int Read(byte[] save, int offset, out ushort value)
        {
            byte[] vet = new byte[2];
            Array.Copy(save, offset, vet, 0, vet.Length);
            value = BitConverter.ToUInt16(vet, 0);
            return offset + vet.Length;
        }

        public static int Read(byte[] save, int offset, out uint value)
        {
            byte[] vet = new byte[4];
            Array.Copy(save, offset, vet, 0, vet.Length);
            value = BitConverter.ToUInt32(vet, 0);
            return offset + vet.Length;
        }

        public static int Read(byte[] save, int offset, out ulong value)
        {
            byte[] vet = new byte[8];
            Array.Copy(save, offset, vet, 0, vet.Length);
            value = BitConverter.ToUInt64(vet, 0);
            return offset + vet.Length;
        }

        public static int Read(byte[] save, int offset, out long value)
        {
            byte[] vet = new byte[8];
            Array.Copy(save, offset, vet, 0, vet.Length);
            value = BitConverter.ToInt64(vet, 0);
            return offset + vet.Length;
        }

        /// <summary>
        /// Scans bits 0 to 63 in order, so the list comes out ascending; a mask of 9 yields [0, 3].
        /// </summary>
        public static List<byte> ToList(ulong value)
        {
            List<byte> equipList = new List<byte>();

            for (byte b = 0; b < 64; b++)
            {
                ulong mask = ((ulong)1) << b;
                if ((mask & value) != 0)
                    equipList.Add(b);
            }

            return equipList;
        }

        /// <summary>
        /// Always returns eight flags with bit 0 first; 5 gives true, false, true and then five
        /// false.
        /// </summary>
        public static bool[] ToBoolArray(byte bytes)
        {
            bool[] slots = new bool[8];

            BitArray b = new BitArray(new byte[] { bytes });
            b.CopyTo(slots, 0);

            return slots;
        }

        /// <summary>
        /// Base64 lets the encrypted bytes be stored as text; ToBytes reverses it and throws
        /// FormatException on text that is not valid Base64.
        /// </summary>
        public static string ToString(byte[] data)
        {
            return Convert.ToBase64String(data, 0, data.Length);
        }

        public static byte[] ToBytes(string data)
        {
            return Convert.FromBase64String(data);
        }
    }
}
