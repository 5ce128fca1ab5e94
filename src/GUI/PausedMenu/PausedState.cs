/*
 * Represents the open pause menu, which has its own UI rather than IMGUI, so Render does nothing.
 * Pause acts as a toggle by resuming. Resuming sets the menu Animator's hideMenu trigger and
 * returns a running or debug running state, without calling manager.Resume here.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.PausedMenu
{
    class PausedState : IMenuState
    {
        private PauseMenuManager manager;

        public PausedState(PauseMenuManager manager)
        {
            this.manager = manager;
        }
        public void OnBackKeyPress()
        {
            this.manager.ResumeGame();
        }

        public IMenuState Update()
        {
            return this;
        }

        public IMenuState OnPauseClicked()
        {
            return this.OnResumeClicked();
        }

        public IMenuState OnResumeClicked()
        {
            var anim = this.manager.menu.gameObject.GetComponent<Animator>();
            anim.SetTrigger("hideMenu");
            return this.manager.IsDebugMode() ? new DebugModeRunningState(this.manager) : new RunningState(this.manager);
        }

        public IMenuState OnExitClicked()
        {
            return new ExitState(this.manager);
        }

        public IMenuState OnDebugModeClicked()
        {
            return new DebugModeState(this.manager);
        }

        public void Render()
        {
        }
    }
}
