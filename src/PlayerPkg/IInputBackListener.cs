/*
 * Callback for a back key press, which takes no arguments.
 */
namespace Assets.Scripts.PlayerPkg {
    public interface IInputBackListener {
        void OnBackKeyPress();
    }
}
