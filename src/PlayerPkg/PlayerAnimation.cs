/*
 * Names the two player animations, SHIP_UPDATE and SHIP_INVENCIBLE.
 */
namespace Assets.Scripts.PlayerPkg {
    public enum PlayerAnimation {
        SHIP_UPDATE,
        SHIP_INVENCIBLE
    }
}
