/*
 * While equipped, sets the static shield power-up mode to invincible; unequipping or destroying
 * the gear puts it back to normal, so the mode doesn't outlive the gear.
 */
using Assets.Scripts.Environment.Map.PowerUps;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class AegisShieldPowerUpGear : PowerUpGear{

		public override void OnEquip () {
			ShieldChargePowerUp.Type = ShieldChargePowerUp.PowerUpType.INVENCIBLE;
		}

		public override void OnUnequip () {
			ShieldChargePowerUp.Type = ShieldChargePowerUp.PowerUpType.NORMAL;	
		}

		void OnDestroy(){
			ShieldChargePowerUp.Type = ShieldChargePowerUp.PowerUpType.NORMAL;	
		}

		public override GearType GetGearType(){
			return GearType.POWERUP;
		}

	}
}
