/*
 * Animated display bound to the main player's crystal manager; all behaviour comes from
 * CoinAnimatedDisplay.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using UnityEngine;

namespace Assets.Scripts.GUI {
    class CrystalAnimatedDisplay : CoinAnimatedDisplay {
        public override CoinManager GetCoinManager() {
            return GameManager.Instance.MainPlayerData.CrystalsManager;
        }
    }
}
