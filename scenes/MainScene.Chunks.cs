/*
 * Builds main_scene's ChunkLoader and the prefab list it is given. ObstaclePrefab makes a tagged
 * prefab with a circle collider and adds any extra components after its own, which the enemy ship
 * and guided missile rely on for their second collider. MeteorPrefab builds on it for pooled
 * meteors. The other builders wire sub-prefabs (missiles, seeds, weapons, explosions) into the
 * prefab that uses them, and only the outer prefab goes into the list. AddPickupPrefabs then
 * appends the power-ups and the data point before the loader object is made.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Enemies;
using Assets.Scripts.Environment.Enemies.EnemyShip;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.FX;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Scenes
{
	public static partial class GameScenes
	{
		/// <summary>
		/// main_scene's ChunkLoader, whose chunks start 40 units above the ship's start, with the prefab of every
		/// obstacle, enemy and pickup that the chunk data names.
		/// </summary>
		static partial void BuildChunkLoader()
		{
			// The list holds only the prefabs the chunks place. Sub-prefabs such as missiles and
			// meteor pieces stay out of it.
			List<GameObject> prefabs = new List<GameObject>
			{
				ChunkMeteor(MeteorPrefab<Meteor>("Meteor", TagsNames.METEOR, 0.8f, 1f)),
				ChunkMeteor(BigMeteorPrefab()),
				BoosterPrefab(),
				BombPrefab(),
				BombMissilesPrefab(),
				MachineGunPrefab(),
				EnemyShipPrefab(),
				ObstaclePrefab("DarkHole", TagsNames.DARK_HOLE, 1.5f, typeof(DarkHole)),
				PlanetPrefab()
			};
			// This is a partial method, so without an implementation the list keeps only the nine
			// prefabs above.
			AddPickupPrefabs(prefabs);

			GameObject loader = Kit.Obj("ChunkLoader");
			loader.tag = TagsNames.CHUNK_LOADER;
			loader.transform.position = new Vector3(0, 40);
			loader.AddComponent<ChunkLoader>().Prefabs = prefabs;
		}

		/// <summary>
		/// A solid round obstacle with its tag.
		/// </summary>
		private static GameObject ObstaclePrefab(string name, string tag, float radius, params System.Type[] components)
		{
			GameObject prefab = Kit.Prefab(name, typeof(SpriteRenderer), typeof(CircleCollider2D));
			// These are added after SpriteRenderer and CircleCollider2D, so a CircleCollider2D
			// passed here becomes the object's second one.
			foreach (System.Type component in components)
				prefab.AddComponent(component);
			prefab.tag = tag;
			prefab.GetComponent<CircleCollider2D>().radius = radius;
			return prefab;
		}

		/// <summary>
		/// A pooled meteor (also the big meteor's pieces).
		/// </summary>
		private static T MeteorPrefab<T>(string name, string tag, float radius, float mass) where T : Meteor
		{
			GameObject prefab = ObstaclePrefab(name, tag, radius, typeof(T), typeof(PoolableObject));
			// No Rigidbody2D is added here, so one must already be present once T and
			// PoolableObject are on the object; otherwise this line throws.
			prefab.GetComponent<Rigidbody2D>().mass = mass;
			T meteor = prefab.GetComponent<T>();
			meteor.sprites = new[] { Kit.Sprite(name + "A"), Kit.Sprite(name + "B") };
			return meteor;
		}

		private static GameObject ChunkMeteor(Meteor meteor)
		{
			// Only meteors placed by the chunks get the property setter. The big meteor's particle
			// prefab does not.
			meteor.gameObject.AddComponent<MovimentablePropertySetter>();
			return meteor.gameObject;
		}

		private static MeteorBig BigMeteorPrefab()
		{
			MeteorBig meteor = MeteorPrefab<MeteorBig>("MeteorBig", TagsNames.METEOR, 2f, 5f);
			// pieces is 5, and particlePrefab is a smaller meteor (radius 0.4, mass 0.5, its own
			// tag) that is kept off the chunk list.
			meteor.pieces = 5;
			meteor.particlePrefab = MeteorPrefab<Meteor>("MeteorParticle", TagsNames.METEOR_PARTICLE, 0.4f, 0.5f).gameObject;
			return meteor;
		}

		private static GameObject BoosterPrefab()
		{
			GameObject prefab = Kit.Prefab("Booster", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Booster), typeof(BoosterPropertySetter));
			// The 3 by 3 box is a trigger, so ships pass through it.
			prefab.GetComponent<BoxCollider2D>().isTrigger = true;
			prefab.GetComponent<BoxCollider2D>().size = new Vector2(3, 3);
			Booster booster = prefab.GetComponent<Booster>();
			booster.BoostForce = 500;
			booster.BoostSound = Kit.Clip("Boost");
			return prefab;
		}

		private static GameObject BombPrefab()
		{
			GameObject prefab = Kit.Prefab("Bomb", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Bomb), typeof(BombPropertySetter), typeof(SingleAnimationInstance));
			// The trigger, with radius 2, is smaller than the explosion's radius of 6.
			prefab.GetComponent<CircleCollider2D>().isTrigger = true;
			prefab.GetComponent<CircleCollider2D>().radius = 2;
			Bomb bomb = prefab.GetComponent<Bomb>();
			bomb.explosionRadius = 6;
			bomb.explosionForce = 1000;
			bomb.timeToExplode = 5;
			bomb.explodeSound = Kit.Clip("BombExplode");
			// The explosion pushes at FinalizeExplode, and the bomb is gone at the end of the clip.
			bomb.animator = Kit.Animator(prefab, new RuntimeAnimatorController()
				.State("Explode", "FinalizeExplode", 0.3f)
				.State("Explode", "DestroyYourself", 0.6f));
			return prefab;
		}

		private static GameObject BombMissilesPrefab()
		{
			// The missile gets its own Rigidbody2D and is pooled. The bomb holds its transform,
			// with NumberMissiles 4 and ExplosionForce 300.
			GameObject missile = ObstaclePrefab("Missile", TagsNames.MISSILE, 0.3f, typeof(Rigidbody2D), typeof(Missile), typeof(PoolableObject));
			missile.GetComponent<Missile>().ColisionAudio = Kit.Clip("MissileHit");

			GameObject prefab = Kit.Prefab("BombMissiles", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(BombMissiles), typeof(BombMissilesPropertySetter));
			prefab.GetComponent<CircleCollider2D>().isTrigger = true;
			prefab.GetComponent<CircleCollider2D>().radius = 3;
			Kit.Animator(prefab, new RuntimeAnimatorController().State("preexplode").State("explode=True"));
			BombMissiles bomb = prefab.GetComponent<BombMissiles>();
			bomb.ExplosionForce = 300;
			bomb.NumberMissiles = 4;
			bomb.ExplosionDelay = 1;
			bomb.Missile = missile.transform;
			bomb.BombTimerAudio = Kit.Clip("BombTimer", 1f);
			bomb.BombExplosionAudio = Kit.Clip("BombMissilesExplode");
			return prefab;
		}

		private static GameObject MachineGunPrefab()
		{
			GameObject missile = ObstaclePrefab("MachineGunMissile", TagsNames.ENEMY_BULLET, 0.2f, typeof(Rigidbody2D), typeof(MachineGunMissile), typeof(PoolableObject));
			missile.GetComponent<MachineGunMissile>().ImpactSound = Kit.Clip("MachineGunHit");

			GameObject seed = Kit.Prefab("MachineGunSeed", typeof(SpriteRenderer), typeof(MachineGunSeed));
			MachineGunSeed gunSeed = seed.GetComponent<MachineGunSeed>();
			// The seed holds the missile prefab and a spawn point placed half a unit up in the
			// seed's local space.
			gunSeed.MachineGunMissile = missile.transform;
			gunSeed.MissileSeed = Kit.Obj("MissileSeed", seed.transform).transform;
			gunSeed.MissileSeed.localPosition = new Vector3(0, 0.5f);

			// The trigger is the gun's range: it fires while the ship is inside.
			GameObject prefab = Kit.Prefab("MachineGun", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(MachineGun), typeof(MachineGunPropertySetter));
			prefab.GetComponent<CircleCollider2D>().isTrigger = true;
			prefab.GetComponent<CircleCollider2D>().radius = 12;
			MachineGun gun = prefab.GetComponent<MachineGun>();
			// The gun holds the seed prefab, not the missile, and reaches the missile through the
			// seed.
			gun.MissileSeed = seed.transform;
			gun.NumberSeeds = 4;
			gun.RadiusSeeds = 120;
			gun.RotationSpeed = 30;
			gun.LaunchMissileDelay = 1.5f;
			gun.LaunchMissileForce = 400;
			gun.RotationClockwise = true;
			gun.LaunchSound = Kit.Clip("MachineGunShot");
			return prefab;
		}

		private static GameObject EnemyShipPrefab()
		{
			GameObject explosion = Kit.Prefab("Explosion", typeof(ParticleSystem), typeof(ParticleSystemAutoDestroy));

			// Two colliders: the solid one and the trigger that bullets hit.
			GameObject bullet = ObstaclePrefab("GuidedMissile", TagsNames.MISSILE, 0.3f, typeof(CircleCollider2D), typeof(GuidedMissile), typeof(PoolableObject));
			// Index 1 is the collider from the components list, since ObstaclePrefab adds its own
			// first. Only index 0 receives the 0.3 radius.
			bullet.GetComponents<CircleCollider2D>()[1].isTrigger = true;
			GuidedMissile guided = bullet.GetComponent<GuidedMissile>();
			// One Explosion prefab is shared: the missile gets it as explosionPrefab, and the
			// enemy ship takes its ParticleSystem.
			guided.explosionPrefab = explosion;
			guided.missileSprite = bullet.GetComponent<SpriteRenderer>();
			guided.normalSprite = Kit.Sprite("GuidedMissile");
			guided.leftSprite = Kit.Sprite("GuidedMissileLeft");
			guided.rightSprite = Kit.Sprite("GuidedMissileRight");
			guided.followingAlert = Kit.Clip("MissileAlert");
			guided.explodeSound = Kit.Clip("MissileExplode");

			GameObject weapon = Kit.Prefab("GuidedMissileWeapon", typeof(GuidedMissileWeapon));
			weapon.GetComponent<GuidedMissileWeapon>().bulletPrefab = bullet.transform;
			weapon.GetComponent<GuidedMissileWeapon>().bulletShoot = Kit.Clip("MissileShot");

			GameObject prefab = ObstaclePrefab("EnemyShip", TagsNames.ENEMY_SHIP, 1f, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(EnemyShip));
			// This uses the same two-collider layout as the missile: the solid collider of radius
			// 1 at index 0 and the trigger at index 1.
			prefab.GetComponents<CircleCollider2D>()[1].isTrigger = true;
			prefab.GetComponent<Rigidbody2D>().mass = 20;
			prefab.GetComponent<EnemyShip>().particleSystem = explosion.GetComponent<ParticleSystem>();
			// EnemyShipPropertySetter is looked up, not added, so it must already be on the
			// prefab. Its one weapon is the guided-missile launcher.
			prefab.GetComponent<EnemyShipPropertySetter>().weaponsPrefabs = new[] { weapon.transform };
			return prefab;
		}

		private static GameObject PlanetPrefab()
		{
			// The solid collider has radius 3. The pull comes from PlanetGravity with force 10,
			// not from the collider.
			GameObject prefab = ObstaclePrefab("Planet", TagsNames.PLANET, 3f, typeof(PlanetGravity));
			PlanetGravity planet = prefab.GetComponent<PlanetGravity>();
			planet.gravityForce = 10;
			// In BackgroundColorEnum's order: yellow, purple, pink, green.
			planet.planetColors = new[] { Kit.Sprite("PlanetYellow"), Kit.Sprite("PlanetPurple"), Kit.Sprite("PlanetPink"), Kit.Sprite("PlanetGreen") };
			return prefab;
		}
	}
}
