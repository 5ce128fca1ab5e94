/*
 * Equipping adds one to the player's maximum propellant, with no reset afterwards.
 */
using Assets.Scripts.Core;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public class ExtraPropellantSupply : AbstractSupply
    {
        public override void Equip()
        {
            Player.Instance.Propellant.MaxPropelant++;
        }
    }
}
