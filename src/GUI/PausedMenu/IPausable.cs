/*
 * Implementers are told through OnPause and OnResume when a pause begins and ends.
 */
namespace Assets.Scripts.GUI.PausedMenu {
    public interface IPausable {
        void OnPause();

        void OnResume();
    }
}
