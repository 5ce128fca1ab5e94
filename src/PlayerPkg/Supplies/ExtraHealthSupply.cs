/*
 * Equipping adds one to maximum health, then resets health after the new maximum is set.
 */
using Assets.Scripts.Core;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public class ExtraHealthSupply : AbstractSupply
    {
        public override void Equip()
        {
            Player.Instance.Health.MaxHealth += 1;
            Player.Instance.Health.Reset();
        }
    }
}
