/*
 * The two ways the player can move are sliding and teleporting.
 */
namespace Assets.Scripts.PlayerPkg.Stats {
    public enum PlayerMovementTypes {
        SLIDING,
        TELEPORT
    }
}
