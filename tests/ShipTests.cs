/*
 * Plays runs with chosen gears or supplies and checks the ship through simulated input and
 * physics: drags that pull it like a catapult, second-finger shots, stat gears and starting
 * supplies. The local StartRun wraps the shared one and returns Player.Instance. Meteor spawns a
 * level prefab at an offset and gives it the ship's velocity, so any later motion is read relative
 * to the ship. OnScreen turns world positions into the screen points the input helpers take.
 */
using System;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.Environment.Map.PowerUps;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.PlayerPkg.Supplies;
using Assets.Scripts.Utils;
using Scenes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>The ship in main_scene: moving, firing, its stats gears and the supplies it starts with.</summary>
	public class ShipTests : TestBase
	{
		/// <summary>A running level with the player data set up first.</summary>
		private static Player StartRun(Action<PlayerData> setup = null)
		{
			TestBase.StartRun(setup);
			return Player.Instance;
		}

		private static Vector2 OnScreen(Vector3 world)
		{
			return Camera.main.WorldToScreenPoint(world);
		}

		/// <summary>A meteor (or another prefab) of the level, placed relative to the ship and flying along with it.</summary>
		private static Rigidbody2D Meteor(Player ship, Vector2 offset, string prefab = "Meteor")
		{
			GameObject meteor = Object.Instantiate(ChunkLoader.Instance.Prefabs.First(p => p.name == prefab));
			meteor.transform.position = ship.transform.position + (Vector3)offset;
			Rigidbody2D body = meteor.GetComponent<Rigidbody2D>();
			// Copying the ship's velocity puts the prefab at rest relative to the ship, so any
			// relative velocity later on comes from the effect under test.
			body.velocity = ship.GetComponent<Rigidbody2D>().velocity;
			return body;
		}

		private static Vector2 RelativeVelocity(Rigidbody2D meteor, Player ship)
		{
			return meteor.velocity - ship.GetComponent<Rigidbody2D>().velocity;
		}

		[Fact]
		public void DragMovesTheShipTheOtherWayAndSpendsPropellantThatComesBack()
		{
			Player ship = StartRun();
			Assert.Equal(LevelState.RUNNING, LevelManager.Instance.State);
			Vector2 at = OnScreen(ship.transform.position);

			Host.Drag(at, at + new Vector2(-160f, 0f));
			Host.RunSeconds(1f);

			// A drag of 160 pixels to the left moves the ship to the right, ending between 3.5 and
			// 6.5 in x after a second. It leaves no charge available, and a charge is back within
			// three more seconds.
			Assert.InRange(ship.transform.position.x, 3.5f, 6.5f);
			Assert.Null(ship.Propellant.GetPropellant());
			Host.RunSeconds(3f);
			Assert.NotNull(ship.Propellant.GetPropellant());
		}

		[Fact]
		public void TapDoesNotMoveTheShip()
		{
			Player ship = StartRun();

			Host.Tap(OnScreen(ship.transform.position) + new Vector2(-100f, 0f));
			Host.RunSeconds(1f);

			// A tap presses and releases in place, so x stays at 0 to three decimals and no charge
			// is used.
			Assert.Equal(0f, ship.transform.position.x, 3);
			Assert.NotNull(ship.Propellant.GetPropellant());
		}

		[Fact]
		public void DragWithoutPropellantShowsTheMessage()
		{
			Player ship = StartRun();
			Vector2 at = OnScreen(ship.transform.position);
			Host.Drag(at, at + new Vector2(-160f, 0f));

			at = OnScreen(ship.transform.position);
			// The first drag spent the only charge, so this second drag, in the other direction,
			// can only bring up the text under key L0053.
			Host.Drag(at, at + new Vector2(160f, 0f));

			Assert.Contains(LangProvider.GetText("L0053"), Host.Texts());
		}

		private static Player StartRunWith(GearType type, byte gear)
		{
			return StartRun(data => data.EquippedGears[type] = gear);
		}

		private static void FireSecondFinger(Player ship)
		{
			// A second touch on the ship fires the equipped weapon; the weapon tests see this as
			// the shots falling from 5 to 4.
			Host.SecondTouch(OnScreen(ship.transform.position));
		}

		[Fact]
		public void ArmamentShotPushesTheMeteorAheadAndSpendsAShot()
		{
			Player ship = StartRunWith(GearType.WEAPON, GearFactory.ARMAMENT_GEAR);
			Rigidbody2D meteor = Meteor(ship, new Vector2(0f, 6f));

			FireSecondFinger(ship);
			Host.RunSeconds(0.3f);

			Assert.Equal(4, ship.Shots.Quantity.GetValue());
			// The meteor starts 6 units ahead; after 0.3 s it moves ahead of the ship at more than
			// 5 units per second.
			Assert.True(RelativeVelocity(meteor, ship).y > 5f);
		}

		[Fact]
		public void TouchesFollowTheirFingerAndACanceledTouchLetsTheDragGo()
		{
			Player ship = StartRunWith(GearType.WEAPON, GearFactory.ARMAMENT_GEAR);
			Vector2 at = OnScreen(ship.transform.position);
			Host.Frame(new Touch(0, at, TouchPhase.Began));
			Host.Frame(new Touch(0, at, TouchPhase.Stationary), new Touch(1, at, TouchPhase.Began));
			Host.Frame(new Touch(0, at, TouchPhase.Ended), new Touch(1, at, TouchPhase.Stationary));
			Host.RunSeconds(1f);
			// Finger 0 begins, finger 1 begins while 0 rests, then 0 ends: the second finger has
			// fired once (5 to 4).
			Assert.Equal(4, ship.Shots.Quantity.GetValue());

			// The second finger still rests: a new first finger pulls the ship and fires nothing.
			Host.Frame(new Touch(1, at, TouchPhase.Stationary), new Touch(0, at, TouchPhase.Began));
			Host.Frame(new Touch(1, at, TouchPhase.Stationary), new Touch(0, at + new Vector2(-80f, 0f), TouchPhase.Moved));
			Assert.Equal(4, ship.Shots.Quantity.GetValue());
			PlayerMovement movement = ship.GetComponent<PlayerMovement>();
			// The catapult line shows that finger 0 is now dragging; cancelling that touch turns
			// the line off again.
			Assert.True(movement.catapultLine.enabled);

			Host.Frame(new Touch(1, at, TouchPhase.Ended), new Touch(0, at, TouchPhase.Canceled));
			Assert.False(movement.catapultLine.enabled);
		}

		[Fact]
		public void ArmamentShotDestroysTheEnemyShipAhead()
		{
			Player ship = StartRunWith(GearType.WEAPON, GearFactory.ARMAMENT_GEAR);
			Rigidbody2D enemy = Meteor(ship, new Vector2(0f, 6f), "EnemyShip");

			FireSecondFinger(ship);
			Host.RunSeconds(0.3f);

			Assert.False(enemy);
		}

		[Fact]
		public void GravityPulsePushesTheMeteorsAroundAndSpendsAShot()
		{
			Player ship = StartRunWith(GearType.WEAPON, GearFactory.GRAVITY_PULSE_GEAR);
			Rigidbody2D meteor = Meteor(ship, new Vector2(-5f, 0f));

			FireSecondFinger(ship);

			Assert.Equal(4, ship.Shots.Quantity.GetValue());
			// No frames run, so the meteor 5 units to the left is already thrown left at more than
			// 20 relative to the ship when the shot fires.
			Assert.True(RelativeVelocity(meteor, ship).x < -20f);
		}

		[Fact]
		public void OverclockSlowsTimeDownAndBackAndSpendsAShot()
		{
			Player ship = StartRunWith(GearType.WEAPON, GearFactory.OVERCLOCK_GEAR);

			FireSecondFinger(ship);
			Host.RunSeconds(1.5f);

			Assert.Equal(4, ship.Shots.Quantity.GetValue());
			// After 1.5 s time runs at half speed, and a second touch during the effect costs no
			// shot; 8 s later the time scale is back to 1.
			Assert.Equal(0.5f, Time.timeScale, 2);
			FireSecondFinger(ship);
			Assert.Equal(4, ship.Shots.Quantity.GetValue());
			Host.RunSeconds(8f);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void AutoDefenseShootsTheMeteorAhead()
		{
			Player ship = StartRunWith(GearType.STATS, GearFactory.SELF_DEFENSE_GEAR);
			Rigidbody2D meteor = Meteor(ship, new Vector2(1f, 7f));

			// Without any touch, 2.5 s is enough for the gear to fire at a meteor placed 1 unit
			// right and 7 ahead.
			Host.RunSeconds(2.5f);

			Assert.True(RelativeVelocity(meteor, ship).y > 5f);
		}

		[Fact]
		public void WormholeTeleportsTheShipFarther()
		{
			Player ship = StartRunWith(GearType.STATS, GearFactory.WORMHOLE_GEAR);
			Vector2 at = OnScreen(ship.transform.position);

			Host.Drag(at, at + new Vector2(-300f, 0f));
			Host.RunSeconds(0.5f);

			// With the wormhole gear a 300-pixel drag puts the ship at x 7 within half a second
			// and spends the charge.
			Assert.Equal(7f, ship.transform.position.x, 1);
			Assert.Null(ship.Propellant.GetPropellant());
		}

		[Fact]
		public void MagneticFieldDeflectsAMeteorThatComesClose()
		{
			Player ship = StartRunWith(GearType.STATS, GearFactory.MAGNETIC_FIELD_GEAR);
			Rigidbody2D meteor = Meteor(ship, new Vector2(0f, 2.5f));

			Host.RunFrames(2);

			// A meteor 2.5 units ahead is moving faster than 1 relative to the ship within two
			// frames, and the field's animator is on the ship.
			Assert.True(RelativeVelocity(meteor, ship).magnitude > 1f);
			Assert.NotNull(ship.GetComponentInChildren<MagneticFieldAnimator>());
		}

		[Fact]
		public void ShieldOptimizerRegeneratesTheShieldWithoutWaitingForPropellant()
		{
			Player ship = StartRunWith(GearType.STATS, GearFactory.SHIELD_OPTIMIZER_GEAR);
			ship.Shield.Shield = new Assets.Scripts.Security.SafeSByte(1);

			Host.RunSeconds(4.1f);

			// With the optimizer the shield goes from 1 back to 2 within 4.1 s.
			Assert.Equal(2, ship.Shield.Shield.GetValue());
		}

		[Fact]
		public void AHigherShieldRegenStatRegeneratesTheShieldSooner()
		{
			Player ship = StartRun(data =>
			{
				// Two ShieldRegen levels bring regeneration under 1.5 s, compared with the 4.1 s
				// the optimizer test allows.
				data.ShieldRegen.Increment();
				data.ShieldRegen.Increment();
			});
			ship.Shield.Shield = new Assets.Scripts.Security.SafeSByte(1);

			Host.RunSeconds(1.5f);

			Assert.Equal(2, ship.Shield.Shield.GetValue());
		}

		[Fact]
		public void PropellantOptimizerRefillsFaster()
		{
			Player ship = StartRunWith(GearType.STATS, GearFactory.PROPELLANT_OPTIMIZER_GEAR);
			Vector2 at = OnScreen(ship.transform.position);
			Host.Drag(at, at + new Vector2(-300f, 0f));
			Assert.Null(ship.Propellant.GetPropellant());

			Host.RunSeconds(2.3f);

			Assert.NotNull(ship.Propellant.GetPropellant());
		}

		[Fact]
		public void BackupStartsTheRunWithATenthOfTheStoredPoints()
		{
			Player ship = StartRun(data =>
			{
				// Stats gear id 5 is the backup: 1000 stored points give the run about 100, and
				// the stored balance drops to 0.
				data.EquippedGears[GearType.STATS] = 5;
				data.DataPointManager.SetValue(new Assets.Scripts.Security.SafeUInt(1000));
			});

			float distancePoints = ship.GetComponent<PlayerMovement>().TraveledDistance.GetValue() * PlayerSessionDataPoints.DATAPOINTS_PER_UNIT;
			// The distance share is taken out so only the backup counts; the range from 99 to 101
			// allows for float rounding.
			Assert.InRange(ship.DataPoints.DataPoints.GetValue() - distancePoints, 99f, 101f);
			Assert.Equal(0u, GameManager.Instance.MainPlayerData.DataPointManager.Coins.GetValue());
		}

		private static Player StartRunWith(params SupplyType[] supplies)
		{
			return StartRun(data =>
			{
				// Every listed supply is switched on in the same setup.
				foreach (SupplyType supply in supplies)
					data.EquippedSupplies[(int)supply] = true;
			});
		}

		[Fact]
		public void ExtraSuppliesRaiseTheStatsOfTheRun()
		{
			Player ship = StartRunWith(SupplyType.EXTRA_SHIELD, SupplyType.EXTRA_PROPELLANT, SupplyType.EXTRA_HEALTH, SupplyType.EXTRA_AMMO);

			// Each EXTRA supply raises its stat by one, for example shots from 5 to 6 and shield
			// from 2 to 3, the values seen without supplies in the other tests.
			Assert.Equal(3, ship.Shield.Shield.GetValue());
			Assert.Equal(2, ship.Propellant.MaxPropelant);
			Assert.Equal(3, ship.Health.Health.GetValue());
			Assert.Equal(6, ship.Shots.Quantity.GetValue());
		}

		[Fact]
		public void InsaneTicketLaunchesTheShipPastTheFirstStretch()
		{
			Player ship = StartRunWith(SupplyType.INSANE_TICKET);

			// The ticket starts the level in RUNNING_FORWARD with the ship invincible and an
			// attractor on it.
			Assert.Equal(LevelState.RUNNING_FORWARD, LevelManager.Instance.State);
			Assert.True(ship.Invincible);
			Assert.NotNull(ship.GetComponentInChildren<DataPointAttractor>());
			// A shield charge's short invincibility ends while the boost still protects the ship.
			ship.MakeInvincible(1f);
			Host.RunSeconds(1.5f);
			Assert.Equal(LevelState.RUNNING_FORWARD, LevelManager.Instance.State);
			Assert.True(ship.Invincible);
			Host.RunSeconds(11f);

			// After 12.5 s in all, the ticket and the attractor are gone, the ship is past
			// EventDistance, and the level is back in RUNNING with events no longer ignored.
			Assert.Null(ship.GetComponentInChildren<InsaneTicketSupply>());
			Assert.Null(ship.GetComponentInChildren<DataPointAttractor>());
			Assert.True(ship.GetComponent<PlayerMovement>().TraveledDistance.GetValue() > LevelManager.Instance.EventDistance);
			Assert.Equal(LevelState.RUNNING, LevelManager.Instance.State);
			Assert.False(LevelManager.Instance.IgnoreEvents);
		}
	}
}
