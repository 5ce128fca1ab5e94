/*
 * While equipped, this gear turns WaitPropellantToRegen off on the player's shield and doubles its
 * regen delay. Unequip turns it on and halves the delay, undoing only its own factor.
 */
namespace Assets.Scripts.PlayerPkg.Gears
{

    class ShieldOptimizerGear : AbstractGear
    {

        public override void OnEquip ()
		{
			Player.Instance.Shield.WaitPropellantToRegen (false);
			Player.Instance.Shield.ShieldRegenDelay *= 2f;
		}

		public override void OnUnequip ()
		{
			Player.Instance.Shield.WaitPropellantToRegen (true);
			Player.Instance.Shield.ShieldRegenDelay /= 2f;
		}

		public override GearType GetGearType ()
		{
			return GearType.STATS;
		}

    }
}
