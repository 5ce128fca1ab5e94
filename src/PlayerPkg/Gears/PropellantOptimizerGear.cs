/*
 * While equipped, this gear multiplies the player's propellant regen by 1.5 and doubles the shield
 * regen delay. Unequip restores the saved regen and halves the delay; for example, a delay of 1
 * goes to 2 and back to 1.
 */
using Assets.Scripts.PlayerPkg.Stats;

namespace Assets.Scripts.PlayerPkg.Gears
{

    class PropellantOptimizerGear : AbstractGear
    {

        private float OriginalPropellantRegen;

		public override void OnEquip ()
		{
			this.OriginalPropellantRegen = Player.Instance.Propellant.PropellantRegen;
			Player.Instance.Propellant.PropellantRegen *= 1.5f;
			Player.Instance.Shield.ShieldRegenDelay *= 2f;
		}

		public override void OnUnequip ()
		{
			Player.Instance.Propellant.PropellantRegen = this.OriginalPropellantRegen;
			Player.Instance.Shield.ShieldRegenDelay /= 2f;
		}

		public override GearType GetGearType ()
		{
			return GearType.STATS;
		}

    }
}
