/*
 * Checks the player data rules on their own. A save built from a filled PlayerData reads back
 * field by field, and a save whose decrypted bytes were changed is refused and leaves the
 * defaults. Attribute prices rise level by level up to a cap, and the Safe number types wrap like
 * their underlying types. SavedPlayer builds the one shared fixture, and each test reads into a
 * fresh PlayerData of its own.
 */
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Security;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Rules of the player package that the run, the hangar and the cloud save rest on.</summary>
	public class PlayerRulesTests : TestBase
	{
		private static PlayerData SavedPlayer()
		{
			PlayerData data = new PlayerData();
			data.Nickname = "Pilot";
			data.DataPointManager.SetValue(new SafeUInt(1234));
			data.CrystalsManager.SetValue(new SafeUInt(56));
			data.LongerDistance = new SafeUInt(789);
			// One increment takes the propellant attribute from its starting level to 2, the value
			// the round-trip test expects back.
			data.Propellant.Increment();
			data.OwnedGears[GearType.WEAPON].AddRange(new byte[] { 0, 2 });
			// Equips gear id 2, one of the ids just added to the owned weapons.
			data.EquippedGears[GearType.WEAPON] = 2;
			data.EquippedSupplies[(int)Assets.Scripts.PlayerPkg.Supplies.SupplyType.CONTINUE] = true;
			data.HasMadeTutorial = true;
			return data;
		}

		[Fact]
		public void SaveBuilderReadsBackWhatItWrote()
		{
			// The save goes through its string form and back to bytes, so the round trip also
			// covers the text encoding.
			string saved = SaveBuilder.ToString(SaveBuilder.Build(SavedPlayer()));

			PlayerData loaded = new PlayerData();
			SaveBuilder.Read(loaded, SaveBuilder.ToBytes(saved));

			Assert.Equal("Pilot", loaded.Nickname);
			Assert.Equal(1234u, loaded.DataPointManager.Coins.GetValue());
			Assert.Equal(56u, loaded.CrystalsManager.Coins.GetValue());
			Assert.Equal(789u, loaded.LongerDistance.GetValue());
			Assert.Equal(2, loaded.Propellant.GetValue().GetValue());
			Assert.Equal(new byte[] { 0, 2 }, loaded.OwnedGears[GearType.WEAPON]);
			Assert.Equal(2, loaded.EquippedGears[GearType.WEAPON]);
			// STATS was never set in the fixture, so byte.MaxValue is what an unset gear slot
			// reads back as.
			Assert.Equal(byte.MaxValue, loaded.EquippedGears[GearType.STATS]);
			Assert.True(loaded.EquippedSupplies[(int)Assets.Scripts.PlayerPkg.Supplies.SupplyType.CONTINUE]);
			Assert.True(loaded.HasMadeTutorial);
		}

		[Fact]
		public void SaveBuilderRefusesASaveWhoseChecksumDoesNotMatch()
		{
			// The bytes are changed after decryption and then encrypted again, so decryption still
			// works and only the checksum can reveal the flipped bit.
			byte[] plain = SaveBuilder.DecryptData(SaveBuilder.Build(SavedPlayer()));
			plain[10] ^= 0x40;
			PlayerData loaded = new PlayerData();

			SaveBuilder.Read(loaded, SaveBuilder.CryptData(plain));

			Assert.Contains("Savefile corrupted", Host.Log);
			// Nothing from the refused save reaches the PlayerData: coins stay 0 and the nickname
			// keeps its default.
			Assert.Equal(0u, loaded.DataPointManager.Coins.GetValue());
			Assert.Equal(PlayerData.DEFAULT_NICKNAME, loaded.Nickname);
		}

		[Fact]
		public void AttributePriceFollowsTheLevelAndStopsAtTheCap()
		{
			PlayerAttribute attribute = new PlayerAttribute(1);
			// These are the prices at levels 1 to 4; each successful Increment moves the attribute
			// on to the next price.
			foreach (int price in new[] { 100, 500, 3000, 10000 })
			{
				Assert.Equal(price, attribute.GetPriceToIncrement().GetValue());
				Assert.True(attribute.Increment());
			}

			Assert.Equal(5, attribute.GetValue().GetValue());
			// At level 5 the price reads -1 and Increment returns false, so 5 is the cap; a
			// constructor value of 9 is also held to 5.
			Assert.Equal(-1, attribute.GetPriceToIncrement().GetValue());
			Assert.False(attribute.Increment());
			Assert.Equal(5, new PlayerAttribute(9).GetValue().GetValue());
		}

		[Fact]
		public void SafeNumbersWrapLikeTheirTypesAndCompareRealValues()
		{
			Assert.Equal(254, (new SafeByte(3) - (sbyte)5).GetValue());
			Assert.Equal(-126, (new SafeSByte(120) + (byte)10).GetValue());
			Assert.Equal(3u, (new SafeUInt(10) - new SafeUInt(7)).GetValue());
			Assert.True(new SafeSByte(2) < new SafeSByte(3));
			Assert.True(new SafeUInt(40) == new SafeUInt(40));
		}
	}
}
