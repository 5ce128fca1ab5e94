/*
 * Four difficulties numbered from zero, plus NONE, which is set explicitly to -1 and lies outside
 * that range.
 */
namespace Assets.Scripts.PlayerPkg {
    public enum GameDifficulty {
        EASY,
        MEDIUM,
        HARD,
        INSANE,
        NONE = -1
    }
}
