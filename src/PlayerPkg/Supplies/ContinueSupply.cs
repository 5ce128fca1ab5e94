/*
 * Turns a level end into a revive. Equip registers CheckIfPlayerWillDie as a level-end handler,
 * which switches the level to REVIVING, sets health and shield to 1 and calls Player.Revive with
 * TIME_TO_WAIT and TIME_INVINCIBLE.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.Security;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public class ContinueSupply : AbstractSupply
    {
        private const byte TIME_TO_WAIT = 3;
        private const float TIME_INVINCIBLE = 3f;

        private PlayerMovementTypes originalMovementType;

        public override void Equip()
        {
            LevelManager.Instance.AddLevelEndHandler(CheckIfPlayerWillDie);
        }

        public bool CheckIfPlayerWillDie()
        {
            LevelManager.Instance.SetState(LevelState.REVIVING);
            Player.Instance.Health.Health = new SafeSByte(1);
            Player.Instance.Shield.Shield = new SafeSByte(1);
            // The handler removes itself only from the delegate passed to Revive, so it stays
            // registered until that delegate runs.
            Player.Instance.Revive(TIME_TO_WAIT, TIME_INVINCIBLE,
                delegate
                {
                    LevelManager.Instance.RemoveLevelEndHandler(CheckIfPlayerWillDie);
                });

            return false;
        }
    }
}
