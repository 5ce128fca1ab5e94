/*
 * Persistent singleton holding three lists of gear prefabs, each with a readonly counterpart, and
 * creating gear by category and index. Awake numbers every list so each gear's Id is its array
 * position. GetGears returns a fresh copy of a list, GetGear validates an index against it, and
 * Fabricate instantiates the prefab found. The byte constants are indices within their own
 * category, so the same number means different gear depending on GearType.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears{
	public class GearFactory : MonoBehaviour {
		public const byte ARMAMENT_GEAR = 0;
		public const byte GRAVITY_PULSE_GEAR = 1;
		public const byte OVERCLOCK_GEAR = 2;

		public const byte SELF_DEFENSE_GEAR = 0;
		public const byte WORMHOLE_GEAR = 1;
		public const byte MAGNETIC_FIELD_GEAR = 2;
		public const byte SHIELD_OPTIMIZER_GEAR = 3;
		public const byte PROPELLANT_OPTIMIZER_GEAR = 4;

		public const byte AEGIS_SHIELD_POWERUP_GEAR = 0;
		public const byte DATA_CIENTIST_POWERUP_GEAR = 1;
		public const byte NEODYMIUM_MAGNET_POWERUP_GEAR = 2;
		public const byte OVERLOAD_PROPELLANT_POWERUP_GEAR = 3;
		public const byte REACTIVE_SHIELD_POWERUP_GEAR = 4;
		public const byte SPARE_PROPELLANT_POWERUP_GEAR = 5;

		public AbstractGear[] PowerUpItems;
		public AbstractGear[] WeaponItems;
		public AbstractGear[] StatsItems;

		public AbstractGear[] PowerUpItemsReadonly;
		public AbstractGear[] WeaponItemsReadonly;
		public AbstractGear[] StatsItemsReadonly;

		public static GearFactory Instance;

		void Awake () {
			// The first instance is kept; a later one destroys its own GameObject.
			if (Instance == null) {
				Instance = this;
			} else {
				Destroy (this.gameObject);
			}

			DontDestroyOnLoad (this);

			SetIds (PowerUpItems);
			SetIds (WeaponItems);
			SetIds (StatsItems);

			SetIds (PowerUpItemsReadonly);
			SetIds (WeaponItemsReadonly);
			SetIds (StatsItemsReadonly);

		}

		void SetIds(AbstractGear[] items){
			for (byte i = 0; i < items.Length; i++) {
				items [i].Id = i;
			}
		}

		public AbstractGear[] GetGears(GearType type, bool isReadonly){
			AbstractGear[] result;
			// Returns a new array of the same prefab references, so callers can reorder it without
			// touching the inspector lists; an unknown type gives null.
			switch (type) {
			case GearType.POWERUP:
				result = new AbstractGear[PowerUpItems.Length];
				System.Array.Copy ((isReadonly ? PowerUpItemsReadonly : PowerUpItems), result, PowerUpItems.Length);
				break;
			case GearType.WEAPON:
				result = new AbstractGear[WeaponItems.Length];
				System.Array.Copy( (isReadonly ? WeaponItemsReadonly : WeaponItems), result, WeaponItems.Length);
				break;
			case GearType.STATS:
				result = new AbstractGear[StatsItems.Length];
				System.Array.Copy((isReadonly ? StatsItemsReadonly : StatsItems), result, StatsItems.Length);
				break;
			default:
				result = null;
				break;
			}

			return result;
		}

		public AbstractGear GetGear(GearType type, byte itemID, bool isReadonly){
			// An itemID of 255 returns null without any lookup.
			if (itemID < byte.MaxValue) {
				AbstractGear[] gears = GetGears (type, isReadonly);
				// An index past the end logs and returns null, e.g. id 3 with three weapons.
				if (itemID >= gears.Length) {
					Debug.Log ("Tentou pegar um PowerUpItem com ID inexistente (" + itemID + ")");
					return null;
				}
				return gears [itemID];
			}
			return null;
		}

		public GameObject Fabricate(GearType type, byte itemID, bool isReadonly){
			AbstractGear gear = GetGear (type, itemID, isReadonly);
			if (gear != null) {
				// Gives a new scene object cloned from the prefab, or null when the id was
				// rejected.
				return Instantiate (gear.gameObject);
			}
			return null;
		}
	}
}
