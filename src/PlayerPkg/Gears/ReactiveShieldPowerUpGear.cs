/*
 * Equipping sets the static ShieldChargePowerUp.Type to REACTIVE. Unequipping or destroying the
 * component sets it back to NORMAL, so the shared setting does not stay changed after the gear
 * goes.
 */
using Assets.Scripts.Environment.Map.PowerUps;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears
{

    internal class ReactiveShieldPowerUpGear : PowerUpGear
    {

        public override void OnEquip ()
		{
			ShieldChargePowerUp.Type = ShieldChargePowerUp.PowerUpType.REACTIVE;

        }

		public override void OnUnequip ()
		{
			ShieldChargePowerUp.Type = ShieldChargePowerUp.PowerUpType.NORMAL;

        }

        void OnDestroy ()
		{
			ShieldChargePowerUp.Type = ShieldChargePowerUp.PowerUpType.NORMAL;
        }

		public override GearType GetGearType ()
		{
			return GearType.POWERUP;
		}
	}
}
