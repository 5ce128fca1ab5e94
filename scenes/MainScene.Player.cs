/*
 * Builds the player ship as one object with its movement, thrusters, camera link and slots, then
 * publishes it in PlayerObject. Camera.main must already find the camera that carries
 * PlayerCamera, or the lookup below fails. PlayerMovement and Player both receive that same
 * camera.
 */
using Assets.Scripts.FX;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.CameraPkg;
using UnityEngine;

namespace Scenes
{
	public static partial class GameScenes
	{
		/// <summary>
		/// The ship of main_scene: Player with its movement, collider, thrusters, gear slots ([0] POWERUP, [1] STATS,
		/// [2] WEAPON) and supply slot. The main scene builds its camera (PlayerCamera, tagged MainCamera) first.
		/// </summary>
		static partial void BuildPlayer()
		{
			GameObject ship = Kit.Obj("Player", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(PlayerMovement), typeof(PropellantControl), typeof(Player));
			ship.tag = "MainPlayer";
			ship.GetComponent<SpriteRenderer>().sprite = Kit.Sprite("Ship");
			ship.GetComponent<CircleCollider2D>().radius = 0.8f;
			// With the move forces of DefaultMovementHandle (2000 to 5000), a drag moves the ship about its length.
			ship.GetComponent<Rigidbody2D>().mass = 15f;

			// Camera.main is null when no camera is tagged MainCamera, and GetComponent then
			// throws.
			PlayerCamera playerCamera = Camera.main.GetComponent<PlayerCamera>();
			PlayerMovement movement = ship.GetComponent<PlayerMovement>();
			movement.playerCamera = playerCamera;
			movement.catapultLine = Kit.Obj("CatapultLine", ship.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
			// The catapult line and the teleport marker start hidden. They are children of the
			// ship, so they move with it.
			movement.catapultLine.enabled = false;
			movement.teleportDestinyDemo = Kit.Obj("TeleportDestiny", ship.transform, typeof(SpriteRenderer)).transform;
			movement.teleportDestinyDemo.gameObject.SetActive(false);
			movement.MaxDragDistance = 5f;
			movement.UsePropellant = true;
			movement.slideMovementSound = Kit.Clip("SlideMovement");
			movement.processMoves = true;
			movement.CheckTopBound = true;

			PropellantControl thrusters = ship.GetComponent<PropellantControl>();
			thrusters.shipTransform = ship.transform;
			thrusters.PropellantColor = new Color(1f, 0.6f, 0.2f);
			GameObject back = Kit.Obj("BackPropellant", ship.transform, typeof(SpriteRenderer), typeof(MainPropellant));
			MainPropellant main = back.GetComponent<MainPropellant>();
			main.animator = Kit.Animator(back, new RuntimeAnimatorController());
			main.smokeParticle = Kit.Obj("Smoke", back.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			thrusters.back = main;
			// The four side thrusters sit at -45 and 45 at the back and -135 and 135 at the top,
			// with the left ones negative. The main thruster gets its own animator and smoke
			// instead.
			thrusters.back_left = ShipThruster(ship.transform, "BackLeftPropellant", -45);
			thrusters.back_right = ShipThruster(ship.transform, "BackRightPropellant", 45);
			thrusters.top_left = ShipThruster(ship.transform, "TopLeftPropellant", -135);
			thrusters.top_right = ShipThruster(ship.transform, "TopRightPropellant", 135);

			Player player = ship.GetComponent<Player>();
			player.playerCamera = playerCamera;
			player.Movement = movement;
			// The shield and ship-update effects are child sprites with their own animators, so
			// they play over the ship.
			player.shieldAnimator = Kit.Animator(Kit.Obj("Shield", ship.transform, typeof(SpriteRenderer)), new RuntimeAnimatorController().State("ShieldImpact"));
			player.shipUpdateAnimator = Kit.Animator(Kit.Obj("ShipUpdate", ship.transform, typeof(SpriteRenderer)),
				new RuntimeAnimatorController().State("eventFinish").State("startInvencible").State("endInvencible"));
			player.impactSound = Kit.Clip("Impact");
			player.OnReviveSound = Kit.Clip("Revive");
			player.OnShieldOverSound = Kit.Clip("ShieldOver");
			player.slotsGear = new[]
			{
				Kit.Obj("PowerUpGearSlot", ship.transform).transform,
				Kit.Obj("StatsGearSlot", ship.transform).transform,
				Kit.Obj("WeaponGearSlot", ship.transform).transform
			};
			player.supplySlot = Kit.Obj("SupplySlot", ship.transform).transform;

			// This is set after all the wiring, so readers of PlayerObject get a complete ship.
			PlayerObject = ship;
		}

		private static Propellant ShipThruster(Transform ship, string name, short angle)
		{
			// Each thruster is a child of the ship holding only its angle, and its sprite renderer
			// stays blank.
			Propellant thruster = Kit.Obj(name, ship, typeof(SpriteRenderer), typeof(Propellant)).GetComponent<Propellant>();
			thruster.angle = angle;
			return thruster;
		}
	}
}
