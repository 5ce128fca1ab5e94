/*
 * Runs the first-play tutorial as a chain of help panels. At level start it either enters
 * RUNNING_TUTORIAL, pausing and showing the propellant help, or sets both tutorial flags and
 * deactivates itself. Closing that panel queues a data point panel shown from Update; closing that
 * one resumes play and subscribes to input. A drag then shows another panel and queues input
 * removal. Once data points reach the propellant attribute's increment price, a final panel opens,
 * and closing it saves and exits to the hangar.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg
{
    class TutorialController : MonoBehaviour, IInputListener, IPlayerSessionStatListener
    {
        /// <summary>
        /// Set by TouchMoved and cleared by TouchDown and TouchCanceled, so TouchUp can tell a drag
        /// from a tap.
        /// </summary>
        private bool touchMoved;
        /// <summary>
        /// showSecondMessage and removeInputListener are set in callbacks and acted on in the next
        /// Update, outside those callbacks.
        /// </summary>
        private bool showSecondMessage;
        private bool removeInputListener;
        /// <summary>
        /// Set once the final panel is shown, so later data point changes do nothing.
        /// </summary>
        private bool ended;


        private void Start()
        {
            LevelManager.Instance.AddLevelStartHandler(StartHandle);
        }

        bool StartHandle()
        {
            // The tutorial runs only when the main player's propellant attribute decodes to 1 and
            // HasMadeTutorial is false.
            if(GameManager.Instance.MainPlayerData.Propellant.GetValue().GetValue() == 1 && !GameManager.Instance.MainPlayerData.HasMadeTutorial)
            {
                GameManager.Instance.MainPlayerData.HasMadeTutorialJourney = false;
                LevelManager.Instance.SetState(LevelState.RUNNING_TUTORIAL);
                LevelManager.Instance.IgnoreEvents = true;
                Player.Instance.DataPoints.AddListener(this);

                ChunkLoader.Instance.RenderEmptyChunks = true;
                PauseMenuManager.Instance.Pause(false);

                HelpPanel.Instance.ShowHelp(new HelpPanelDetails()
                {
                    description = LangProvider.GetText("L0115"),
                    animatorType = Assets.Scripts.GUI.HelpPanelAnimators.AnimatorType.PROPELLANT_HELP,
                    backKeyAction = delegate
                    {
                        showSecondMessage = true;
                    },
                });
            }

            else
            {
                GameManager.Instance.MainPlayerData.HasMadeTutorial = true;
                GameManager.Instance.MainPlayerData.HasMadeTutorialJourney = true;
                // Deactivating the object stops Update from running when the tutorial is skipped.
                this.gameObject.SetActive(false);
            }

            return true;
        }

        private void Update()
        {
            if(showSecondMessage)
            {            
                showSecondMessage = false;

                HelpPanel.Instance.ShowHelp(new HelpPanelDetails()
                {
                    description = LangProvider.GetText("L0116"),
                    animatorType = Assets.Scripts.GUI.HelpPanelAnimators.AnimatorType.DATAPOINT_HELP,
                    backKeyAction = delegate
                    {
                        PauseMenuManager.Instance.Resume(true);
                        InputController.Instance.AddListener(this, 0);
                    }
                });
            }

            if(removeInputListener)
            {
                removeInputListener = false;
                InputController.Instance.RemoveListener(this, 0);
            }
        }

        public void TouchDown(Vector2 pos)
        {
            touchMoved = false;
        }

        public void TouchUp(Vector2 pos)
        {
            // A plain tap, or a drag outside RUNNING_TUTORIAL, changes nothing.
            if (touchMoved && LevelManager.Instance.State == LevelState.RUNNING_TUTORIAL)
            {
                removeInputListener = true;

                PauseMenuManager.Instance.Pause(false);
                HelpPanel.Instance.ShowHelp(new HelpPanelDetails()
                {
                    description = LangProvider.GetText("L0117"),
                    animatorType = Assets.Scripts.GUI.HelpPanelAnimators.AnimatorType.PROPELLANT_HELP,
                    backKeyAction = delegate
                    {
                        PauseMenuManager.Instance.Resume(true);
                    }
                });
            }
        }

        public void TouchMoved(Vector2 initialPos, Vector2 newPos)
        {
            touchMoved = true;
        }

        public void TouchCanceled()
        {
            touchMoved = false;
        }

        public void Notify(IPlayerSessionStat stat)
        {
            if (!ended)
            {
                IPlayerAttribute propellant = GameManager.Instance.MainPlayerData.Propellant;

                // Assumes stat is PlayerSessionDataPoints, the only stat this class subscribes to.
                // With an increment price of 100, 99 data points do nothing and 100 show the final
                // panel.
                if (propellant.GetPriceToIncrement().GetValue() <= (stat as PlayerSessionDataPoints).DataPoints.GetValue())
                {
                    ended = true;
                    PauseMenuManager.Instance.Pause(false);
                    HelpPanel.Instance.ShowHelp(new HelpPanelDetails()
                    {
                        description = LangProvider.GetText("L0118"),
                        animatorType = Assets.Scripts.GUI.HelpPanelAnimators.AnimatorType.DATAPOINT_HELP,
                        backKeyAction = delegate
                        {
                            // The listener is removed only when the final panel closes; until
                            // then, ended filters out further notifications.
                            GameManager.Instance.MainPlayerData.HasMadeTutorialJourney = true;
                            Player.Instance.DataPoints.RemoveListener(this);
                            Player.Instance.SaveData();
                            LevelManager.Instance.ExitLevelToHangar();
                            ChunkLoader.Instance.RenderEmptyChunks = false;
                        }
                    });
                }
            }
        }
    }
}
