/*
 * Classifies gear into three kinds: power-up, weapon or stats.
 */
namespace Assets.Scripts.PlayerPkg.Gears {
    public enum GearType {
        POWERUP,
        WEAPON,
        STATS
    }
}
