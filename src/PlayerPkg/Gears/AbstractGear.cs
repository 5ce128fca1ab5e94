/*
 * Base for equippable gear components with inspector data; SafeValue is built from Value the first
 * time it is read while still zero. GearFactory sets Id to the array position.
 */
using UnityEngine;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg.Gears{
	public abstract class AbstractGear : MonoBehaviour, IGear {
		public string Name;
		public string Description;
		public uint Value;
		public Sprite icon;

		SafeUInt safeValue;

		public byte Id { set; get;}
		public SafeUInt SafeValue {get { 
				if (safeValue.GetValue () == 0) {
					safeValue = new SafeUInt (Value);
				}
				return safeValue;
			} private set {	} }

		public abstract void OnEquip ();
		public abstract void OnUnequip ();
		public abstract GearType GetGearType();
	}
}
