/*
 * While equipped, sets the static data-point multiplier power-up mode to double; unequipping or
 * destroying the gear resets it to normal, so the mode doesn't persist afterwards.
 */
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map.PowerUps;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class DataCientistPowerUpGear : PowerUpGear{

		public override void OnEquip(){
			DataPointMultiplierPowerUp.Type = DataPointMultiplierPowerUp.PowerUpType.DOUBLE;
		}

		public override void OnUnequip(){
			DataPointMultiplierPowerUp.Type = DataPointMultiplierPowerUp.PowerUpType.NORMAL;	
		}
	
		void OnDestroy(){
			DataPointMultiplierPowerUp.Type = DataPointMultiplierPowerUp.PowerUpType.NORMAL;	
		}

		public override GearType GetGearType(){
			return GearType.POWERUP;
		}
	}
}
