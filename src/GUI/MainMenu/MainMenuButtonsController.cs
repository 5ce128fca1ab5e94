/*
 * Routes main-menu button clicks to a listener set through SetListener, and keeps one instance
 * reachable through the static Instance. Play, Hangar, SocialRanking and CrystalStore each forward
 * to the matching listener method. CrystalStore plays the store sound first.
 */
using Assets.Scripts.FX;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.MainMenu
{
    public class MainMenuButtonsController : MonoBehaviour
    {
        public GameObject Panel;
        public GameObject CoinDisplayPanel;
        public AudioClip OpenStoreAudio;
        public MainMenuButton ButtonPlay, ButtonHangar, ButtonSocial;
        public Button ButtonCrystalStore;

        public static MainMenuButtonsController Instance;

        private IMainMenuButtonsListener listener;

        #region methods

        void Awake()
        {
            // The first instance wins; any later copy destroys its whole GameObject.
            if (Instance == null)
            {
                MainMenuButtonsController.Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        
        void OnEnable()
        {
            CoinDisplayPanel.SetActive(true);
        }

        public void Play()
        {
            this.listener.OnClickPlay();
        }

        public void Hangar()
        {
            this.listener.OnClickHangar();
        }

        public void SocialRanking()
        {
            this.listener.OnClickSocial();
        }
        
        public void CrystalStore()
        {
			SoundManager.Instance.PlayAudio (this.OpenStoreAudio);
            this.listener.OnClickOpenCrystalStore();
        }

        /// <summary>
        /// Must be called before any click handler runs, since listener starts null and the
        /// handlers call it without checks.
        /// </summary>
        public void SetListener(IMainMenuButtonsListener listener)
        {
            this.listener = listener;
        }

        #endregion

    }
}
