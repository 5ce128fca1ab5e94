/*
 * Shows the end-of-run screen when the player dies and routes its buttons. Show swaps the in-game
 * HUDs for the menu and pauses through PauseMenuManager. It then picks a record or no-record
 * variant by comparing the run's data points with the stored best. Close undoes each of those
 * steps, and every button handler except ShareScore calls Close before handing control to
 * GameManager or LevelManager. Restart uses RestartModal as a two-click confirmation, and one
 * instance is kept in Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.GUI.HUD;
using Assets.Scripts.Core;
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.FX;
using Assets.Scripts.Core.Social;

namespace Assets.Scripts.GUI.DeathMenu
{
    /// <summary>
    /// The menu will be shown when the player dies.
    /// </summary>
    class DeathMenu : MonoBehaviour
    {
        /// <summary>
        /// The actual shown menu (GameObject).
        /// </summary>
        public GameObject MenuFormGO;
        /// <summary>
        /// The modal to confirm the restart.
        /// </summary>
        public RestartModal RestartModal;
        /// <summary>
        /// The label shown on a new highest score.
        /// </summary>
        public GameObject HighestScoreLabel;

        /// <summary>
        /// Panel whose Enter animation plays each time the menu is shown.
        /// </summary>
        public DataPointsAnimatedPanel DataPointsPanel;

        /// <summary>
        /// Both HUDs are hidden while the menu is open and are restored by Close.
        /// </summary>
        public DataPointsHUD dataPointsHUD;
        public DistanceHUD distanceHUD;
        public Button ShareScoreButton;
        /// <summary>
        /// Played by Show on a new record; OnNoRecordSound is played otherwise.
        /// </summary>
        public AudioClip OnNewRecordSound;
        public AudioClip OnNoRecordSound;

        // Static singleton instance
        public static DeathMenu Instance;

        // Use this for initialization.
        private void Awake()
        {
            // The first instance wins; a duplicate destroys its whole GameObject, not just this
            // component.
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Show this menu.
        /// </summary>
        public void Show()
        {
            MenuFormGO.SetActive(true);
            distanceHUD.DistanceHUDGameObject.SetActive(false);
            dataPointsHUD.HudGameObject.SetActive(false);
            PauseMenuManager.Instance.Pause(false);
            DataPointsPanel.PlayAnimation();
            // Equality decides the record branch, so a run that exactly ties the stored best also
            // shows the label and record sound: 120 coins against a best of 120 counts, 119 does
            // not.
            if (GameManager.Instance.MainPlayerData.DataPointManager.Coins == GameManager.Instance.MainPlayerData.HighestDataPoints)
            {
                HighestScoreLabel.SetActive(true);
                // Sharing is offered only on a record and only while Facebook reports a logged-in
                // user.
                ShareScoreButton.gameObject.SetActive(FacebookSocialNetwork.Instance.IsLoggedIn());
                SoundManager.Instance.PlayAudio(OnNewRecordSound);
            }
            else
            {
                HighestScoreLabel.SetActive(false);
                ShareScoreButton.gameObject.SetActive(false);
                SoundManager.Instance.PlayAudio(OnNoRecordSound);
            }
        }

        /// <summary>
        /// Reverses Show: hides the menu, brings both HUDs back and resumes the game.
        /// </summary>
        public void Close()
        {
            MenuFormGO.SetActive(false);
            dataPointsHUD.HudGameObject.SetActive(true);
            distanceHUD.DistanceHUDGameObject.SetActive(true);
            PauseMenuManager.Instance.Resume();
        }

        /// <summary>
        /// The first click only opens the confirmation modal. A click while it is visible confirms:
        /// it closes the modal and then this menu, so the game is resumed before GameManager.Play
        /// starts the new run.
        /// </summary>
        public void RestartButtonClick()
        {
            if (!RestartModal.IsVisible())
            {
                RestartModal.Show();
            }
            else
            {
                RestartModal.Close();
                Close();
                GameManager.Instance.Play();
            }
        }

        /// <summary>
        /// Both exit handlers close the menu first, so the HUDs are restored and the pause is
        /// lifted before the level is left.
        /// </summary>
        public void BackToMenuButtonClick()
        {
            Close();
            LevelManager.Instance.ExitLevel();
        }

        public void BackToHangarButtonClick()
        {
            Close();
            LevelManager.Instance.ExitLevelToHangar();
        }

        public void ShareScore()
        {
            GameManager.Instance.ShareScore();
        }
    }
}
