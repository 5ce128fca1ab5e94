using System;
using UnityEngine;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.Utils
{
    sealed class RandomDifficultyControl
    {
        private RandomDifficultyControl() { }

        /// <summary>
        /// Range(0, 100) yields 0 to 99, so a percent of 0 never succeeds and 100 or more always
        /// succeeds.
        /// </summary>
        public static bool GetChance(byte percent)
        {
            int chance = UnityEngine.Random.Range(0, 100);
            return chance < percent;
        }

        /// <summary>
        /// Método que retorna true ou false.
        /// </summary>
        public static bool TrueOrFalse()
        {
            return UnityEngine.Random.Range(0, 2) == 0;
        }

       
        /// <summary>
        /// Retorna uma dificuldade randômica de acordo com a quantidade de eventos.
        /// </summary>
        public static GameDifficulty RandomChunkDifficulty(int actualEventCount)
        {
            // The chance grows with the event count, e.g. 9 events give 50 and 18 events give 100;
            // it stops at 255 rather than wrap.
            byte doubleDifficultyPercent = (byte)Math.Min((actualEventCount * 100) / 18, byte.MaxValue);

            GameDifficulty higherDifficulty = GetChance(doubleDifficultyPercent) ? GameDifficulty.HARD : GameDifficulty.MEDIUM;
            GameDifficulty lowDifficulty = GetChance((byte)(doubleDifficultyPercent * 2)) ? GameDifficulty.MEDIUM : GameDifficulty.EASY;

            // From 100 percent on, the result is INSANE or HARD.
            // INSANE comes with half the percent, e.g. 100 gives a 50% chance.
            if (doubleDifficultyPercent > 99)
                return GetChance((byte)(doubleDifficultyPercent * 0.5f)) ? GameDifficulty.INSANE : higherDifficulty;

            return GetChance(doubleDifficultyPercent) ? higherDifficulty : lowDifficulty;
        }
    }
}
