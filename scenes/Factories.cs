/*
 * Creates the GearFactory and SupplyFactory objects and fills their prefab arrays.
 * FactoryPrefabs.Gear and Supply make a prefab through Kit.Prefab and give it its localization
 * keys, its price and a blank sprite named after it. The builders for the armament, gravity pulse,
 * overclock, auto defense, wormhole and magnetic field gears wire in bullets, effects and sounds
 * before returning the gear. Readonly then makes a ReadonlyGear twin for each gear list. The
 * insane ticket supply is built before the SupplyFactory so it can first receive the attractor
 * prefab that AddAttractorPrefab adds.
 */
using System.Collections.Generic;
using Assets.Scripts.FX;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.PlayerPkg.Supplies;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Scenes
{
	public static partial class GameScenes
	{
		/// <summary>
		/// GearFactory and SupplyFactory (persistent, from intro_scene) with a prefab for every gear, in id order, its
		/// read-only twin for the ships that only show gears, and a prefab for every supply in SupplyType order.
		/// </summary>
		static partial void BuildFactories()
		{
			GearFactory gears = Kit.Obj("GearFactory", null, typeof(GearFactory)).GetComponent<GearFactory>();
			gears.WeaponItems = new AbstractGear[] { FactoryPrefabs.Armament(), FactoryPrefabs.GravityPulseGear(), FactoryPrefabs.Overclock() };
			gears.StatsItems = new AbstractGear[]
			{
				FactoryPrefabs.AutoDefense(), FactoryPrefabs.Wormhole(), FactoryPrefabs.MagneticField(),
				FactoryPrefabs.Gear<ShieldOptimizerGear>("ShieldOptimizerGear", "L0285", "L0286", 400),
				FactoryPrefabs.Gear<PropellantOptimizerGear>("PropellantOptimizerGear", "L0287", "L0288", 400),
				FactoryPrefabs.Gear<BackupGear>("BackupGear", "L0289", "L0290", 500)
			};
			gears.PowerUpItems = new AbstractGear[]
			{
				FactoryPrefabs.Gear<AegisShieldPowerUpGear>("AegisShieldPowerUpGear", "L0291", "L0292", 300),
				FactoryPrefabs.Gear<DataCientistPowerUpGear>("DataCientistPowerUpGear", "L0293", "L0294", 400),
				FactoryPrefabs.Gear<NeodymiumMagnetPowerUpGear>("NeodymiumMagnetPowerUpGear", "L0295", "L0296", 300),
				FactoryPrefabs.Gear<OverloadPropellantPowerUpGear>("OverloadPropellantPowerUpGear", "L0297", "L0298", 300),
				FactoryPrefabs.Gear<ReactiveShieldPowerUpGear>("ReactiveShieldPowerUpGear", "L0299", "L0300", 300),
				FactoryPrefabs.Gear<SparePropellantPowerUpGear>("SparePropellantPowerUpGear", "L0301", "L0302", 200)
			};
			// Only power-up gears get this second sprite, named after the gear with PowerUpIcon
			// appended. The cast throws for any entry that is not a PowerUpGear, so a gear added
			// to this list must derive from it.
			foreach (AbstractGear gear in gears.PowerUpItems)
				((PowerUpGear)gear).powerUpIcon = Kit.Sprite(gear.name + "PowerUpIcon");
			// The twins are made after the lists are complete, since Readonly copies each gear's
			// keys, price and icon at this moment. The power-up icon set above is not copied.
			gears.WeaponItemsReadonly = FactoryPrefabs.Readonly(gears.WeaponItems, GearType.WEAPON);
			gears.StatsItemsReadonly = FactoryPrefabs.Readonly(gears.StatsItems, GearType.STATS);
			gears.PowerUpItemsReadonly = FactoryPrefabs.Readonly(gears.PowerUpItems, GearType.POWERUP);

			List<GameObject> attractors = new List<GameObject>();
			AddAttractorPrefab(attractors);
			InsaneTicketSupply insaneTicket = FactoryPrefabs.Supply<InsaneTicketSupply>("InsaneTicketSupply", "L0313", "L0314", 200);
			// AddAttractorPrefab is a partial method. Without an implementation its call is
			// dropped, the list stays empty and the ticket gets no attractor.
			if (attractors.Count > 0)
				insaneTicket.DataPointAttractorPrefab = attractors[0].transform;

			SupplyFactory supplies = Kit.Obj("SupplyFactory", null, typeof(SupplyFactory)).GetComponent<SupplyFactory>();
			supplies.Supplies = new AbstractSupply[]
			{
				FactoryPrefabs.Supply<ExtraShieldSupply>("ExtraShieldSupply", "L0303", "L0304", 50),
				FactoryPrefabs.Supply<ExtraPropellantSupply>("ExtraPropellantSupply", "L0305", "L0306", 50),
				FactoryPrefabs.Supply<ExtraHealthSupply>("ExtraHealthSupply", "L0307", "L0308", 80),
				FactoryPrefabs.Supply<ExtraAmmoSupply>("ExtraAmmoSupply", "L0309", "L0310", 40),
				FactoryPrefabs.Supply<ContinueSupply>("ContinueSupply", "L0311", "L0312", 150),
				insaneTicket
			};
		}
	}

	/// <summary>The gear and supply prefabs of the factories.</summary>
	internal static class FactoryPrefabs
	{
		/// <summary>
		/// Name and Description receive localization keys such as "L0285", not text, and Value gets
		/// the price. The icon is a new blank sprite named name + "Icon", e.g. "OverclockGearIcon".
		/// </summary>
		internal static T Gear<T>(string name, string nameKey, string descriptionKey, uint price) where T : AbstractGear
		{
			T gear = Kit.Prefab(name, typeof(T)).GetComponent<T>();
			gear.Name = nameKey;
			gear.Description = descriptionKey;
			gear.Value = price;
			gear.icon = Kit.Sprite(name + "Icon");
			return gear;
		}

		/// <summary>
		/// Returns an array of the same length and order as items, so index i of a readonly list is
		/// the twin of gear i.
		/// </summary>
		internal static AbstractGear[] Readonly(AbstractGear[] items, GearType type)
		{
			AbstractGear[] result = new AbstractGear[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				// The twin is a prefab of its own, named e.g. "OverclockGearReadonly", carrying
				// the source's keys and price.
				ReadonlyGear gear = Gear<ReadonlyGear>(items[i].name + "Readonly", items[i].Name, items[i].Description, items[i].Value);
				gear.type = type;
				// Replaces the "…ReadonlyIcon" sprite that Gear made, so the twin and its source
				// share one icon object, which the added SpriteRenderer also shows.
				gear.icon = items[i].icon;
				gear.gameObject.AddComponent<SpriteRenderer>().sprite = items[i].icon;
				result[i] = gear;
			}
			return result;
		}

		/// <summary>
		/// Works like Gear, but the price goes to Price and the blank sprite, named name + "Image",
		/// goes to Image.
		/// </summary>
		internal static T Supply<T>(string name, string nameKey, string descriptionKey, uint price) where T : AbstractSupply
		{
			T supply = Kit.Prefab(name, typeof(T)).GetComponent<T>();
			supply.Name = nameKey;
			supply.Description = descriptionKey;
			supply.Price = price;
			supply.Image = Kit.Sprite(name + "Image");
			return supply;
		}

		internal static AbstractGear Armament()
		{
			// The bullet is a trigger of radius 0.3 tagged "Bullet". The gear keeps its transform
			// as the prefab to fire.
			GameObject bullet = Kit.Prefab("ArmamentBullet", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ArmamentWeaponBullet));
			bullet.tag = "Bullet";
			CircleCollider2D collider = bullet.GetComponent<CircleCollider2D>();
			collider.isTrigger = true;
			collider.radius = 0.3f;
			ArmamentWeaponGear gear = Gear<ArmamentWeaponGear>("ArmamentWeaponGear", "L0273", "L0274", 300);
			gear.bulletPrefab = bullet.transform;
			gear.OnShootSound = Kit.Clip("ArmamentShot");
			return gear;
		}

		internal static AbstractGear GravityPulseGear()
		{
			// The pulse is the gear's projectile. It carries its explosion prefab, a one-second
			// sound and an explosion radius of 15, and the gear adds a force of 4000.
			GravityPulse pulse = Kit.Prefab("GravityPulse", typeof(GravityPulse)).GetComponent<GravityPulse>();
			pulse.pulseExplodePrefab = Kit.Prefab("GravityPulseExplosion", typeof(ParticleSystem), typeof(ParticleSystemAutoDestroy));
			pulse.explosionAudio = Kit.Clip("GravityPulseExplosion", 1f);
			pulse.explosionRadius = 15f;
			GravitationalPulseGear gear = Gear<GravitationalPulseGear>("GravitationalPulseGear", "L0275", "L0276", 600);
			gear.bulletPrefab = pulse.transform;
			gear.GravityPulseForce = 4000;
			return gear;
		}

		internal static AbstractGear Overclock()
		{
			OverclockGear gear = Gear<OverclockGear>("OverclockGear", "L0277", "L0278", 900);
			gear.timeSlowing = 1;
			gear.timeInSlow = 3;
			gear.timeBacking = 1;
			gear.targetValue = 0.5f;
			gear.propellantColor = new Color(0.3f, 0.8f, 1f);
			return gear;
		}

		internal static AbstractGear AutoDefense()
		{
			// Unlike the armament bullet, this one's collider stays solid. It explodes with radius
			// 2 and force 3000.
			GameObject bullet = Kit.Prefab("AutoDefenseBullet", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SimpleBullet));
			bullet.tag = "Bullet";
			bullet.GetComponent<CircleCollider2D>().radius = 0.2f;
			bullet.GetComponent<SimpleBullet>().explodeRadius = 2f;
			bullet.GetComponent<SimpleBullet>().explodeForce = 3000f;
			AutoDefenseGear gear = Gear<AutoDefenseGear>("AutoDefenseGear", "L0279", "L0280", 800);
			// The controller is read, not added, so it must already be on the gear object. The
			// turret's sprite and its Fire animator live on a child.
			AutoDefenseTurretController turret = gear.GetComponent<AutoDefenseTurretController>();
			GameObject sprite = Kit.Obj("Turret", gear.transform, typeof(SpriteRenderer));
			turret.sprite = sprite.transform;
			turret.turretAnimator = Kit.Animator(sprite, new RuntimeAnimatorController().State("Fire"));
			turret.bulletPrefab = bullet;
			turret.OnShootSound = Kit.Clip("TurretShot");
			return gear;
		}

		internal static AbstractGear Wormhole()
		{
			GameObject effect = Kit.Prefab("WormholeEffect", typeof(SpriteRenderer));
			Kit.Animator(effect, new RuntimeAnimatorController().State("Show").State("Hide"));
			WormholeGear gear = Gear<WormholeGear>("WormholeGear", "L0281", "L0282", 700);
			gear.MaxDragDistance = 7;
			gear.WormholeAnimatorPrefab = effect.transform;
			return gear;
		}

		internal static AbstractGear MagneticField()
		{
			MagneticFieldAnimator animation = Kit.Prefab("MagneticFieldAnimation", typeof(MagneticFieldAnimator)).GetComponent<MagneticFieldAnimator>();
			animation.animator = Kit.Animator(animation.gameObject, new RuntimeAnimatorController().State("End", "SelfDestroy", 0.3f));
			animation.AnimOver = FieldLayer(animation.transform, "Over");
			animation.AnimUnder = FieldLayer(animation.transform, "Under");
			MagneticFieldGear gear = Gear<MagneticFieldGear>("MagneticFieldGear", "L0283", "L0284", 600);
			CircleCollider2D field = gear.gameObject.AddComponent<CircleCollider2D>();
			field.isTrigger = true;
			field.radius = 3f;
			gear.MissAudio = Kit.Clip("MagneticFieldMiss");
			gear.AnimationPrefab = animation.transform;
			return gear;
		}

		/// <summary>
		/// Each layer is a child with three blank frames named after it, e.g. "Over0", "Over1" and
		/// "Over2". MagneticField builds one layer over and one under.
		/// </summary>
		internal static MagneticFieldAnim FieldLayer(Transform parent, string name)
		{
			GameObject layer = Kit.Obj(name, parent, typeof(SpriteRenderer), typeof(MagneticFieldAnim));
			MagneticFieldAnim anim = layer.GetComponent<MagneticFieldAnim>();
			anim.spriteRenderer = layer.GetComponent<SpriteRenderer>();
			anim.sprites = new[] { Kit.Sprite(name + "0"), Kit.Sprite(name + "1"), Kit.Sprite(name + "2") };
			return anim;
		}
	}
}
