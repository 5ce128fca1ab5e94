/*
 * Main-menu phase that waits for the player to start a level or open another menu. On wake it may
 * first show a slide tip with the menu hidden. Closing the tip turns it off for later and moves on
 * to the nickname check, which otherwise runs at once. A player still using the default guest
 * nickname is asked once per run to register a name, and the menu is reactivated afterwards. As
 * the buttons listener it routes play, hangar, ranking, crystal store and exit clicks, and hangar
 * and crystal store only work after the tutorial journey.
 */
using Assets.Scripts.Core;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.MainMenu;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.MainMenu
{
    class WaitingPlayerSelectMainMenuTask : AbstractMainMenuTask, IMainMenuButtonsListener
    {
        /// <summary>
        /// This is static, so it outlives any one instance of this task: the name prompt appears at
        /// most once while the game process runs.
        /// </summary>
        private static bool alreadyRequestedNickname = false;

        private void Awake()
        {
            if (GamePreferences.SHOW_SLIDE_TIP.GetValue() == true)
            {
                HelpPanel.Instance.ShowHelp(
                    new HelpPanelDetails()
                    {
                        description = LangProvider.GetText("L0025"),
                        animatorType = HelpPanelAnimators.AnimatorType.SLIDE_TOUCH,
                        backKeyAction = () =>
                        {
                            GamePreferences.SHOW_SLIDE_TIP.SetValue(false);
                            CheckAndShowRegisterNameModal();
                        }
                    });
                // The menu stays inactive until the tip's back action leads to the nickname check,
                // which reactivates it.
                MainMenuManager.Instance.SetMenuActive(false, true);

                HelpTouchIndicator slideIndicator = GameObject.FindGameObjectWithTag("SlideTouchIndicator").GetComponent<HelpTouchIndicator>();
                // The slide indicator found by tag is hidden here, and this class never shows it
                // again.
                slideIndicator.SetActive(false);
            }
            else
            {
                CheckAndShowRegisterNameModal();
            }
        }

        private void CheckAndShowRegisterNameModal()
        {
            // The check compares against a fixed default nickname. Any other name, or a prompt
            // already shown, reactivates the menu directly.
            if (GameManager.Instance.MainPlayerData.Nickname.Equals("Alronia Guest") && !alreadyRequestedNickname)
            {
                RegisterNameModal.Instance.Show(() =>
                {
                    MainMenuManager.Instance.SetMenuActive(true, true);
                });

                MainMenuManager.Instance.SetMenuActive(false, true);
                // The flag is set after Show, so any later wake of this task skips the prompt.
                alreadyRequestedNickname = true;
            }
            else
            {
                MainMenuManager.Instance.SetMenuActive(true, true);
            }
        }

        void Start()
        {
            MainMenuButtonsController.Instance.SetListener(this);

            // Before the tutorial journey, the hangar button is hidden, while the crystal store
            // button stays visible but cannot be pressed.
            MainMenuButtonsController.Instance.ButtonHangar.SetActive(GameManager.Instance.MainPlayerData.HasMadeTutorialJourney);

            MainMenuButtonsController.Instance.ButtonCrystalStore.interactable = GameManager.Instance.MainPlayerData.HasMadeTutorialJourney;
        }

        public void OnClickPlay()
        {
            // The warning appears only when the preference is on and the player holds at least one
            // coin; otherwise the level starts immediately.
            if (GamePreferences.SHOW_LEVEL_START_WARNING.GetValue() == true)
            {
                SafeUInt coins = GameManager.Instance.MainPlayerData.DataPointManager.Coins;
                if (coins.GetValue() > 0)
                {
                    ModalPanelDetails details = new ModalPanelDetails()
                    {
                        question = LangProvider.GetText("L0014"),
                        button1Details = new EventButtonDetails()
                        {
                            buttonLabel = LangProvider.GetText("L0010"),
                            action = () => { }
                        },
                        button2Details = new EventButtonDetails()
                        {
                            buttonLabel = LangProvider.GetText("L0009"),
                            action = () =>
                            {
                                GameManager.Instance.Play();
                            }
                        },
                        toggleDetails = new ToggleDetails()
                        {
                            label = LangProvider.GetText("L0015"),
                            actionValueChanged = (value) =>
                            {
                                // The toggle is inverted: checking it turns further warnings off.
                                GamePreferences.SHOW_LEVEL_START_WARNING.SetValue(!value);
                            }
                        },
                        backKeyAction = () => { }
                    };
                    ModalPanel.Instance.NewChoice(details);
                    // Starting the level is left to the second button here. The first button and
                    // the back key have empty actions.
                    return;
                }
            }

            GameManager.Instance.Play();
        }

        public void OnClickHangar()
        {
            HangarMenu.Instance.Open();
        }

        public void OnClickSocial()
        {
            RankingMenu.Instance.Open();
        }

        public void OnClickOpenCrystalStore()
        {
            // Passes null so that closing the store opens no other menu afterwards.
            StoreMenu.Instance.OpenCrystal(null);
        }

        public void OnClickExit()
        {
            FinalizeTask();
        }
    }
}
