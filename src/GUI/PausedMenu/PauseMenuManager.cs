/*
 * Drives the pause menu as a state machine: currentState is replaced by whatever its Update or
 * click handler returns, and OnGUI renders it. Pause and Resume change time and level state
 * without touching currentState. Pause stores the level state and time scale, and Resume restores
 * them, after a countdown when the menu was shown. The back key acts like the pause button.
 */
using Assets.Scripts.Environment.Map;
using Assets.Scripts.MainMenu;
using Assets.Scripts.PlayerPkg;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.GUI.PausedMenu
{
    public class PauseMenuManager : MonoBehaviour, IInputBackListener
    {
        private const byte RESUME_WAIT = 3;

        public static PauseMenuManager Instance;
        public RectTransform menu, debugModeButton;
        public bool debugMode = false;
        public HangarGearPanel[] Gears;

        private IMenuState currentState = null;
        /// <summary>
        /// Only written while time is running, so repeated Pause calls keep the real scale. From 1,
        /// Pause stores 1 and sets 0; a second Pause leaves 1 stored, and Resume restores 1.
        /// </summary>
        private float originalTimeScale = 0;
        private bool showMenu;
        private LevelState oldState;

        void Awake()
        {
            if (Instance == null)
            {
                PauseMenuManager.Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            if (this.debugMode)
            {
                this.debugModeButton.gameObject.SetActive(true);
                this.currentState = new DebugModeRunningState(this);
            }
            else
            {
                this.currentState = new RunningState(this);
            }
            // Registered for the back key for the manager's lifetime; OnDestroy removes it.
            InputController.Instance.AddListener(this);
            UpdateGears();
        }

        private void UpdateGears()
        {
            foreach (var gear in Gears)
            {
                gear.UpdateItem();
            }
        }

        void OnDestroy()
        {
            InputController.Instance.RemoveListener(this);
        }

        void OnGUI()
        {
            this.currentState.Render();
        }

        void Update()
        {
            this.currentState = this.currentState.Update();
        }

        /// <summary>
        /// Each handler delegates to the current state, which decides the next state; for example,
        /// pausing from PausedState resumes.
        /// </summary>
        public void DebugModeGame()
        {
            this.currentState = this.currentState.OnDebugModeClicked();
        }

        public void ResumeGame()
        {
            this.currentState = this.currentState.OnResumeClicked();
        }

        public void ExitGame()
        {
            this.currentState = this.currentState.OnExitClicked();
        }

        public void PauseGame()
        {
            this.currentState = this.currentState.OnPauseClicked();
        }


        //métodos que não trocam o estado
        public void Pause()
        {
            this.Pause(true);
        }

        public void Pause(bool showMenu)
        {
            this.oldState = LevelManager.Instance.State;
            LevelManager.Instance.SetState(LevelState.PAUSED);
            this.menu.gameObject.SetActive(showMenu);
            if(Time.timeScale != 0)
            {
                this.originalTimeScale = Time.timeScale;
                Time.timeScale = 0f;
            }
            // Remembered so Resume knows whether to show the countdown.
            this.showMenu = showMenu;
        }

        public void Resume()
        {
            this.Resume(false);
        }

        public void Resume(bool force)
        {
            this.menu.gameObject.SetActive(false);
            // A shown menu resumes after ShowCountdown with RESUME_WAIT (3); force or a hidden
            // menu resumes immediately.
            if (!force && this.showMenu)
            {
                CountdownFeedback.Instance.ShowCountdown(RESUME_WAIT, this.InternalResume);
            } else {
                this.InternalResume();
            }
        }

        private void InternalResume()
        {
            LevelManager.Instance.SetState(this.oldState);
            Time.timeScale = this.originalTimeScale;
        }

        public bool IsDebugMode()
        {
            return this.debugMode;
        }

        public void OnBackKeyPress()
        {
            this.PauseGame();
        }
    }
}
