/*
 * Base for full-screen menu forms. Open records the start time, makes the main menu inactive,
 * shows the form, registers for the back key and hides the swipe hint. Close plays a sound, logs
 * how long the form was open, saves the game, then reactivates the menu, hides the form, stops
 * listening and shows the hint again. The back key calls Close.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Analytics;
    using Assets.Scripts.Core;
    using Assets.Scripts.FX;
    using Assets.Scripts.PlayerPkg;
    using UnityEngine;

    internal class MenuForm : MonoBehaviour, IInputBackListener
    {
        public GameObject FormGameObject;
        public AudioClip backButtonAudio;
        public bool HideMainMenu = true;
        public string MenuName;

        protected float initialTime;

        public virtual void Close()
        {
            PlayCloseSound();

            // For example, a form opened at 12.0 s and closed at 20.5 s logs 8.5 seconds.
            AlroniaAnalytics.LogOpenFormMenu(MenuName, Time.realtimeSinceStartup - initialTime);

            GameManager.Instance.SaveGameData();

            MainMenuManager.Instance.SetMenuActive(true);

            FormGameObject.SetActive(false);
            InputController.Instance.RemoveListener(this);

            SetActiveSlideIndicator(true);
        }

        public virtual void Open()
        {
            initialTime = Time.realtimeSinceStartup;

            // With HideMainMenu true the menu buttons are hidden. With it false they stay visible
            // but the menu takes no input.
            MainMenuManager.Instance.SetMenuActive(false, !HideMainMenu);

            FormGameObject.SetActive(true);
            InputController.Instance.AddListener(this);

            SetActiveSlideIndicator(false);
        }

        private static void SetActiveSlideIndicator(bool active)
        {
            var indicator = GameObject.FindGameObjectWithTag("SlideTouchIndicator").GetComponent<HelpTouchIndicator>();
            // Only a missing component is guarded against; the tagged object itself must exist.
            if (indicator != null)
                indicator.SetActive(active);
        }

        public virtual void PlayCloseSound()
        {
            SoundManager.Instance.PlayAudio(backButtonAudio);
        }

        public virtual void OnBackKeyPress()
        {
            Close();
        }
    }
}
