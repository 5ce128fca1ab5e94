/*
 * Menu state for unpaused play. Each frame Update polls the Menu key, and a press is handled like
 * a pause click; the caller is expected to keep whichever state object is returned. Pausing calls
 * the shared manager's Pause and hands back a new PausedState bound to the same manager. Resume,
 * exit and debug clicks and Render do nothing here, so the state stays the same.
 */
using Assets.Scripts.Environment.Map;
namespace Assets.Scripts.GUI.PausedMenu
{
    class RunningState : IMenuState
    {
        private PauseMenuManager manager;

        public RunningState(PauseMenuManager manager)
        {
            this.manager = manager;
        }

        public virtual IMenuState Update()
        {
            // GetKeyDown is true only on the frame the key goes down, so holding Menu asks to
            // pause once, not every frame.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Menu))
            {
                return OnPauseClicked();
            }
            return this;            
        }

        public IMenuState OnPauseClicked()
        {
            LevelState state = LevelManager.Instance.State;
            // Pausing is allowed only during normal, forward or tutorial running; in any other
            // level state the click is ignored and the state stays running.
            if (state == LevelState.RUNNING
          || state == LevelState.RUNNING_FORWARD
            || state == LevelState.RUNNING_TUTORIAL)
            {
                manager.Pause();
                return new PausedState(manager);  
            }
            return this;
        }

        public IMenuState OnResumeClicked()
        {
            return this;
        }

        public IMenuState OnExitClicked()
        {
            return this;
        }

        public IMenuState OnDebugModeClicked()
        {
            return this;
        }

        public virtual void Render()
        {
        }
    }
}
