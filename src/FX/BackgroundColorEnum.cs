/*
 * Enumerates the four background colours that the effects code can select.
 */
namespace Assets.Scripts.FX {
    public enum BackgroundColorEnum {
        YELLOW,
        PURPLE,
        PINK,
        GREEN
    }

}
