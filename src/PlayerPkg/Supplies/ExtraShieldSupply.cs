/*
 * Equipping adds one to maximum shield, then resets shield after the new maximum is set.
 */
using Assets.Scripts.Core;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public class ExtraShieldSupply : AbstractSupply
    {
        public override void Equip()
        {
            Player.Instance.Shield.MaxShield += 1;
            Player.Instance.Shield.Reset();
        }
    }
}
