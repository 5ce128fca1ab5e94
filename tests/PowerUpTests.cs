/*
 * Plays runs through the game's scene flow and checks what each pickup does to the ship, first
 * with no gear and then with each power-up gear chosen in the hangar. Play starts a run with the
 * gear, Spawn places one of the chunk loader's prefabs relative to the ship, and Collect lets a
 * single frame pass so the ship touches the pickup. Points removes the distance share from the
 * session points so that only pickups count. Timers counts the timed effects shown on screen.
 */
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.Environment.Map.PowerUps;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.Security;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Power-ups and data points picked up by the ship in a run, with and without the gears that change them.</summary>
	public class PowerUpTests : TestBase
	{
		public PowerUpTests()
		{
			// The power-up variants and the multiplier are static: each run of a test starts with them normal.
			ShieldChargePowerUp.Type = ShieldChargePowerUp.PowerUpType.NORMAL;
			PropellantChargePowerUp.Type = PropellantChargePowerUp.PowerUpType.NORMAL;
			DataPointMultiplierPowerUp.Type = DataPointMultiplierPowerUp.PowerUpType.NORMAL;
			DataPointAttractorPowerUp.Type = DataPointAttractorPowerUp.PowerUpType.NORMAL;
			DataPointMultiplierPowerUp.Multiplier = 1;
		}

		/// <summary>From the intro into a run, with the power-up gear (by id) chosen in the hangar.</summary>
		private static void Play(byte powerUpGear = byte.MaxValue)
		{
			// The default byte.MaxValue is what an unset gear slot holds, so Play() starts a run
			// without any power-up gear.
			StartRun(data => data.EquippedGears[GearType.POWERUP] = powerUpGear);
		}

		private static Player Ship
		{
			get { return Player.Instance; }
		}

		/// <summary>A pickup of the chunk loader's, placed beside (dx) and ahead of (dy) the ship.</summary>
		private static GameObject Spawn(string name, float dx = 0f, float dy = 0f)
		{
			// First throws if no prefab has that name; Instantiate makes a copy, so destroying the
			// pickup in play leaves the prefab untouched.
			GameObject pickup = Object.Instantiate(ChunkLoader.Instance.Prefabs.First(p => p.name == name));
			pickup.transform.position = Ship.transform.position + new Vector3(dx, dy);
			return pickup;
		}

		/// <summary>Places the pickup on the ship and lets the ship touch it.</summary>
		private static GameObject Collect(string name)
		{
			GameObject pickup = Spawn(name);
			Host.RunFrames(1);
			return pickup;
		}

		/// <summary>The run's points from pickups, without those of the distance.</summary>
		private static uint Points
		{
			// The distance share is cut down to a uint before it is subtracted, so fractional
			// distance points never count as pickup points.
			get { return Ship.DataPoints.DataPoints.GetValue() - (uint)(Ship.GetComponent<PlayerMovement>().TraveledDistance.GetValue() * PlayerSessionDataPoints.DATAPOINTS_PER_UNIT); }
		}

		private static int Timers
		{
			// Each running power-up timer is a child of the display, so the child count equals the
			// number of timed effects.
			get { return PowerUpTimeLeftDisplay.Instance.transform.childCount; }
		}

		[Fact]
		public void ShieldChargeRefillsTheShieldOrWithTheReactiveGearWaitsForAHit()
		{
			Play();
			Ship.Shield.Shield = new SafeSByte(0);
			GameObject normal = Collect("ShieldChargePowerUp");
			Assert.Equal(2, Ship.Shield.Shield.GetValue());
			// Assert.False on a GameObject relies on Unity's bool conversion, which reads false
			// once the object is destroyed, so the pickup was used up.
			Assert.False(normal);

			Play(GearFactory.REACTIVE_SHIELD_POWERUP_GEAR);
			Ship.Shield.Shield = new SafeSByte(0);
			Ship.Shots.Quantity = new SafeSByte(2);
			GameObject reactive = Collect("ShieldChargePowerUp");
			// With the reactive gear the charge adds only 1 and stays parented to the ship; the
			// next hit adds a shot (2 to 3) and then removes it.
			Assert.Equal(1, Ship.Shield.Shield.GetValue());
			Assert.Equal(Ship.transform, reactive.transform.parent);
			Ship.Shield.Hit();
			Host.RunFrames(1);
			Assert.Equal(3, Ship.Shots.Quantity.GetValue());
			Assert.False(reactive);
		}

		[Fact]
		public void PropellantChargeRechargesAndWithItsGearsAddsASpareOrOverloads()
		{
			Play();
			PlayerSessionPropellant propellant = Ship.Propellant;
			// Spends the current charge so the tank is no longer full before the pickup.
			propellant.UsePropellant(propellant.GetPropellant(), 100f);
			Collect("PropellantChargePowerUp");
			Assert.True(propellant.IsAllFull());

			Play(GearFactory.SPARE_PROPELLANT_POWERUP_GEAR);
			propellant = Ship.Propellant;
			Collect("PropellantChargePowerUp");
			// With the spare gear the pickup comes first, then every regular charge is spent; a
			// charge marked UniqueCharge is still left, and that is the spare.
			for (int i = 0; i < propellant.MaxPropelant; i++)
				propellant.UsePropellant(propellant.GetPropellant(), 100f);
			Assert.True(propellant.GetPropellant().UniqueCharge);

			Play(GearFactory.OVERLOAD_PROPELLANT_POWERUP_GEAR);
			propellant = Ship.Propellant;
			Collect("PropellantChargePowerUp");
			// With the overload gear one use after the pickup still leaves all charges full, and
			// the effect runs on a timer.
			propellant.UsePropellant(propellant.GetPropellant(), 100f);
			Assert.True(propellant.IsAllFull());
			Assert.Equal(1, Timers);
		}

		[Fact]
		public void DataPointAddsItsValueTimesTheActiveMultiplier()
		{
			Play();
			uint points = Points;
			Collect("DataPoint");
			// A data point is worth 10 and shows +10; after a normal multiplier the next point
			// gives 20, which makes +30 in total.
			Assert.Equal(points + 10, Points);
			Assert.Contains("+10", Host.Texts());
			Collect("DataPointMultiplierPowerUp");
			Collect("DataPoint");
			Assert.Equal(points + 30, Points);
			Assert.Equal(1, Timers);

			Play(GearFactory.DATA_CIENTIST_POWERUP_GEAR);
			points = Points;
			Collect("DataPointMultiplierPowerUp");
			Collect("DataPoint");
			// One data point after the multiplier adds 40, so with this gear the multiplier is 4
			// instead of 2.
			Assert.Equal(points + 40, Points);
		}

		[Fact]
		public void ASecondMultiplierKeepsPointsDoubleUntilItsOwnTimeIsOver()
		{
			Play();
			Collect("DataPointMultiplierPowerUp");
			Host.RunSeconds(2f);
			Collect("DataPointMultiplierPowerUp");
			Host.RunSeconds(8.1f);
			uint points = Points;
			Collect("DataPoint");
			// First multiplier taken at 0 s, second at 2 s: at 10.1 s a point still gives 20. At
			// 12.1 s the next point adds only 10, which makes +30 in total.
			Assert.Equal(points + 20, Points);
			Host.RunSeconds(2f);
			Collect("DataPoint");
			Assert.Equal(points + 30, Points);
		}

		[Fact]
		public void AttractorPullsTheDataPointsNearTheShipAndWithItsGearFromTwiceAsFar()
		{
			Play();
			uint points = Points;
			Collect("DataPointAttractorPowerUp");
			GameObject near = Spawn("DataPoint", 4f);
			GameObject far = Spawn("DataPoint", 8f);
			Host.RunFrames(10);
			// Within 10 frames the point 4 units to the side is pulled in and counted (+10), while
			// the one 8 units away stays where it is.
			Assert.False(near);
			Assert.True(far);
			Assert.Equal(points + 10, Points);

			Play(GearFactory.NEODYMIUM_MAGNET_POWERUP_GEAR);
			Collect("DataPointAttractorPowerUp");
			far = Spawn("DataPoint", 8f);
			Host.RunFrames(10);
			// With the magnet gear the point 8 units away is pulled in as well.
			Assert.False(far);
		}

		[Fact]
		public void WhenAPowerUpTimeIsOverPlayIsNormalAgain()
		{
			Play(GearFactory.OVERLOAD_PROPELLANT_POWERUP_GEAR);
			Collect("PropellantChargePowerUp");
			Collect("DataPointMultiplierPowerUp");
			Collect("DataPointAttractorPowerUp");
			Assert.Equal(3, Timers);

			Host.RunSeconds(10.1f);
			// After 10.1 s every timer, power-up component and attractor has left the ship. A
			// point then gives its plain 10, and one use empties a charge again.
			Assert.Equal(0, Timers);
			Assert.Empty(Ship.GetComponentsInChildren<PowerUpComponent>());
			Assert.Empty(Ship.GetComponentsInChildren<DataPointAttractor>());
			uint points = Points;
			Collect("DataPoint");
			Assert.Equal(points + 10, Points);
			Ship.Propellant.UsePropellant(Ship.Propellant.GetPropellant(), 100f);
			Assert.False(Ship.Propellant.IsAllFull());
		}
	}
}
