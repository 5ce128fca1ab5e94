/*
 * Maps a difficulty name, in any letter case, to its GameDifficulty value; names outside the four
 * known ones come back as GameDifficulty.NONE.
 */
using System;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.PlayerPkg.Supplies;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg {
    public abstract class PlayerConfigUtils {

        public static GameDifficulty StringToGameDifficulty(string difficulty) {
            switch (difficulty.ToLower()) {
                case "easy":
                    return GameDifficulty.EASY;
                case "medium":
                    return GameDifficulty.MEDIUM;
                case "hard":
                    return GameDifficulty.HARD;
                case "insane":
                    return GameDifficulty.INSANE;
                // Unknown or misspelled names do not throw. Callers get NONE and have to handle it
                // themselves.
                default:
                    return GameDifficulty.NONE;
            }
        }
    }
}
