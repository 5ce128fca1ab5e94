/*
 * State-pattern menu in which Update and every click method return the IMenuState to switch to,
 * while Render returns nothing.
 */
namespace Assets.Scripts.GUI.PausedMenu {
    interface IMenuState {
        IMenuState Update();

        IMenuState OnPauseClicked();

        IMenuState OnResumeClicked();

        IMenuState OnExitClicked();

        IMenuState OnDebugModeClicked();

        void Render();
    }
}
