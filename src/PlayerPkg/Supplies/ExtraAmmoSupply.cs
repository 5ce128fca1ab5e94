/*
 * Equipping adds one to the player's maximum shots through Player.Instance.Shots.
 */
using Assets.Scripts.Core;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public class ExtraAmmoSupply : AbstractSupply
    {
        public override void Equip()
        {
            Player.Instance.Shots.MaxShots += 1;
        }
    }
}
