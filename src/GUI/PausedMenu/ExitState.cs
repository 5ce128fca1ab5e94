/*
 * Leaves the level from the pause menu. Render, called from the manager's OnGUI, resumes at once
 * without the countdown and exits the level, and it does so on every OnGUI pass while this state
 * is current. Resume and debug clicks still leave the state.
 */
using Assets.Scripts.Environment.Map;

namespace Assets.Scripts.GUI.PausedMenu
{
    class ExitState : IMenuState
    {
        private PauseMenuManager manager;

        public ExitState(PauseMenuManager manager)
        {
            this.manager = manager;
        }

        public IMenuState Update()
        {
            return this;
        }

        public IMenuState OnPauseClicked()
        {
            return this;
        }

        public IMenuState OnResumeClicked()
        {
            this.manager.Resume();
            return this.manager.IsDebugMode() ? new DebugModeRunningState(this.manager) : new RunningState(this.manager);
        }

        public IMenuState OnExitClicked()
        {
            return this;
        }

        public IMenuState OnDebugModeClicked()
        {
            return new DebugModeState(this.manager);
        }

        public void Render()
        {
            this.manager.Resume(true);
            LevelManager.Instance.ExitLevel();
        }
    }
}
