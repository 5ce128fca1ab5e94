/*
 * Equipping sets the static PropellantChargePowerUp.Type to OVERLOAD; unequip and OnDestroy set it
 * back to NORMAL. SparePropellantPowerUpGear writes the same static field, so the last write wins.
 */
using Assets.Scripts.Environment.Map.PowerUps;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears
{

    internal class OverloadPropellantPowerUpGear : PowerUpGear
    {

        public override void OnEquip ()
		{
			PropellantChargePowerUp.Type = PropellantChargePowerUp.PowerUpType.OVERLOAD;

        }

		public override void OnUnequip ()
		{
			PropellantChargePowerUp.Type = PropellantChargePowerUp.PowerUpType.NORMAL;
        }

        void OnDestroy ()
		{
			PropellantChargePowerUp.Type = PropellantChargePowerUp.PowerUpType.NORMAL;
        }

		public override GearType GetGearType ()
		{
			return GearType.POWERUP;
		}
	}
}
