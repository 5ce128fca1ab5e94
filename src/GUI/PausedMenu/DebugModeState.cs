/*
 * Shows the debug menu as an IMGUI box with four buttons: teleport movement, sliding movement,
 * reset saved data and leave the level, or cancel. Button handlers set closeMenu, and the next
 * Update then returns a new PausedState, as Escape does. Resuming goes to DebugModeRunningState.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;

namespace Assets.Scripts.GUI.PausedMenu
{
    class DebugModeState : IMenuState
    {
        private PauseMenuManager manager;
        private PlayerMovement playerMovement;
        private bool closeMenu = false;

        public DebugModeState(PauseMenuManager manager)
        {
            this.manager = manager;
            // Requires an object tagged MainPlayer with a PlayerMovement when the state is
            // created.
            GameObject player = GameObject.FindGameObjectWithTag("MainPlayer");
            this.playerMovement = player.GetComponent<PlayerMovement>();

        }

        public IMenuState Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape)||this.closeMenu)
            {
                return new PausedState(this.manager);
            }
            return this;
        }

        public IMenuState OnPauseClicked()
        {
            return new PausedState(this.manager);
        }

        public IMenuState OnResumeClicked()
        {
            this.manager.Resume();
            return new DebugModeRunningState(this.manager);
        }

        public IMenuState OnExitClicked()
        {
            return new ExitState(this.manager);
        }

        public IMenuState OnDebugModeClicked()
        {
            return this; // vai pro mesmo estado
        }

        public void Render()
        {
            // The box is half the screen wide and 30% of it high, centered with halving shifts; at
            // 1080 pixels high it is 324 high and starts at y = 378.
            int boxHeight = (int)(Screen.height * 0.3f);
            int boxWidth = (int)(Screen.width * 0.5f);

            int boxX = (Screen.width >> 1) - (boxWidth >> 1);
            int boxY = (Screen.height >> 1) - (boxHeight >> 1);

            // draw box
            UnityEngine.GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), "Debug Mode");

            // draw buttons
            int buttonHeight = 30;
            int buttonWidth = 150;

            int buttonX = boxX + (boxWidth >> 1) - (buttonWidth >> 1);
            // Each button is offset by a growing fraction of the box height plus whole button
            // heights. At 1080 high the tops are 424, 486, 549 and 611, so the 30-pixel buttons
            // don't overlap.
            int buttonY = boxY + (int)(boxHeight * 0.05f) + buttonHeight;

            if (UnityEngine.GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Movimento Teleporte"))
            {
                this.playerMovement.CancelMoves();
                this.playerMovement.SetMovementType(PlayerMovementTypes.TELEPORT);
                this.closeMenu = true;
            }

            buttonX = boxX + (boxWidth >> 1) - (buttonWidth >> 1);
            buttonY = boxY + (int)(boxHeight * 0.15f) + (buttonHeight << 1);

            if (UnityEngine.GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Movimento Normal"))
            {
                this.playerMovement.CancelMoves();
                this.playerMovement.SetMovementType(PlayerMovementTypes.SLIDING);
                this.closeMenu = true;
            }

            buttonX = boxX + (boxWidth >> 1) - (buttonWidth >> 1);
            buttonY = boxY + (int)(boxHeight * 0.25f) + buttonHeight*3;

            if (UnityEngine.GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Reinicia Save e o Jogo"))
            {
                // ResumeGame goes through the manager's current state, which here resumes time and
                // swaps in a running state. The level is exited, and the save is reset to defaults
                // and written, only after that.
                this.manager.ResumeGame();
                LevelManager.Instance.ExitLevel();
                GamePreferences.ResetPreferences();
                GameManager.Instance.MainPlayerData.SetDefaultValues();
                GameManager.Instance.SaveGameData();
                this.closeMenu = true;
            }

            buttonX = boxX + (boxWidth >> 1) - (buttonWidth >> 1);
            buttonY = boxY + (int)(boxHeight * 0.35f) + (buttonHeight<<2);

            if (UnityEngine.GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), "Cancelar"))
            {
                this.closeMenu = true;
            }
        }
    }
}
