/*
 * Equipping switches the static DataPointAttractorPowerUp.Type to DOUBLE. Unequipping or
 * destroying this component sets it back to NORMAL, so the global setting does not stay altered
 * once the gear is gone.
 */
using Assets.Scripts.Environment.Map.PowerUps;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears
{

    internal class NeodymiumMagnetPowerUpGear : PowerUpGear
    {

        public override void OnEquip ()
		{
			DataPointAttractorPowerUp.Type = DataPointAttractorPowerUp.PowerUpType.DOUBLE;

        }

		public override void OnUnequip ()
		{
			DataPointAttractorPowerUp.Type = DataPointAttractorPowerUp.PowerUpType.NORMAL;

        }

        void OnDestroy ()
		{
			DataPointAttractorPowerUp.Type = DataPointAttractorPowerUp.PowerUpType.NORMAL;

        }

		public override GearType GetGearType ()
		{
			return GearType.POWERUP;
		}
	}
}
