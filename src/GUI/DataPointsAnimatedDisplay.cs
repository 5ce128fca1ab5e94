/*
 * Supplies CoinAnimatedDisplay with the main player's data point manager as its CoinManager.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.GUI
{
    class DataPointsAnimatedDisplay : CoinAnimatedDisplay
    {
        public override CoinManager GetCoinManager()
        {
            return GameManager.Instance.MainPlayerData.DataPointManager;
        }
    }
}
