/*
 * Offers a second chance when the level ends. It registers as a level-end handler; when called, it
 * shows a popup, switches the level to REVIVING and pauses the game. The player can pay crystals
 * priced from current data points, watch a rewarded ad, or decline. Paying, or finishing the ad,
 * resumes play and revives the player, while declining drops the handler and ends the level. Only
 * the ad path keeps the handler, so only an ad revive can be prompted again, with the ad button
 * then greyed out.
 */
using Assets.Scripts.Environment.Map;
using Assets.Scripts.Core;
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.GUI
{
    internal class ReviveWithCrystals : MonoBehaviour
    {
        private const byte TIME_TO_WAIT = 3;
        private const float TIME_INVINCIBLE = 5f;
        /// <summary>
        /// Recomputed on every Show and reused by OnButtonReviveClick, so the price charged is the
        /// one shown in the popup.
        /// </summary>
        private SafeUInt reviveCost = new SafeUInt();
        private const float CRYSTAL_REVIVE_COST_DATAPOINT_PERCENT = 0.01f;
        private const uint MIN_COST = 1;

        private PlayerPkg.Stats.PlayerMovementTypes originalMovementType;


        private const sbyte REVIVE_WITH_ADS_INITIAL_SHIELD = 1;
        private const sbyte REVIVE_WITH_ADS_INITIAL_HEALTH = 1;

        /// <summary>
        /// Set by both revive paths in HideMenuAndRevive. When true, Show dims and disables the ad
        /// button.
        /// </summary>
        private bool alreadyRevivedWithAds;
        public GameObject ModalTop;
        public Text CostText;

        public Animator PopupAnimator;

        public CanvasGroup BtnWithCrystal;
        public CanvasGroup BtnWithAds;
        public CanvasGroup BtnNo;

        // Use this for initialization
        void Start()
        {
            LevelManager.Instance.AddLevelEndHandler(CheckAndPrompt, true);
            alreadyRevivedWithAds = false;
        }

        public bool CheckAndPrompt()
        {
            Show();
            //don't play defeat music
            return false;
        }

        private void Show()
        {
            // All buttons are first reset to enabled and fully opaque, so the checks below start
            // from a clean state. Those checks can then dim the crystal or ad button to half
            // opacity.
            EnableButtons(true, 1f);
            this.ModalTop.SetActive(true);
            PopupAnimator.SetTrigger("Show");

            // The product is truncated by the uint cast: 250 data points give 2.5, so the cost is
            // 2. With 50 points the result is 0.5, which truncates to 0 and is raised to MIN_COST
            // 1 below.
            reviveCost = new SafeUInt((uint)(Player.Instance.DataPoints.DataPoints.GetValue() * CRYSTAL_REVIVE_COST_DATAPOINT_PERCENT));
            if (reviveCost.GetValue() < MIN_COST)
            {
                reviveCost = new SafeUInt(MIN_COST);
            }

            CostText.text = string.Format(LangProvider.GetText("L0272"), reviveCost);


            // Disabling the button only guards the UI; OnButtonReviveClick checks the balance
            // again before charging.
            if (!GameManager.Instance.MainPlayerData.CrystalsManager.HaveEnoughtCoin(reviveCost))
            {
                EnableButton(BtnWithCrystal, false, 0.5f);
            }

            if (alreadyRevivedWithAds)
            {
                EnableButton(BtnWithAds, false, 0.5f);
            }
            LevelManager.Instance.SetState(LevelState.REVIVING);
            // Pausing here holds the game while the player chooses; HideMenuAndRevive resumes it.
            PauseMenuManager.Instance.Pause(false);
        }

        private void Hide(bool canReviveAgain)
        {
            PopupAnimator.SetTrigger("Hide");
            EnableButtons(false, 1f);

            if (!canReviveAgain)
            {
                LevelManager.Instance.RemoveLevelEndHandler(CheckAndPrompt);
            }
        }

        public void OnButtonCancelClick()
        {
            Hide(false);
            LevelManager.Instance.LevelEnd();
        }

        public void OnButtonReviveClick()
        {
            // If the balance is too low at click time, the player sees an error modal and nothing
            // is charged.
            if (GameManager.Instance.MainPlayerData.CrystalsManager.HaveEnoughtCoin(reviveCost))
            {
                GameManager.Instance.MainPlayerData.CrystalsManager.Decrement(reviveCost);

                // Crystals are taken before the reset. If any reset or revive step throws, the
                // same amount is returned and the exception is thrown again.
                try
                {
                    Player.Instance.ResetStatsCharge();
                    Player.Instance.Health.Reset();
                    HideMenuAndRevive(false);
                }
                catch (System.Exception ex)
                {
                    GameManager.Instance.MainPlayerData.CrystalsManager.Increment(reviveCost);
                    throw ex;
                }


            }
            else
            {
                ShowErrorModal("L0265");
            }
        }

        /// <summary>
        /// Builds a one-button modal whose button and back key only close it.
        /// </summary>
        private static void ShowErrorModal(string text)
        {
            ModalPanelDetails modaDetails = new ModalPanelDetails()
            {
                question = LangProvider.GetText(text),

                button1Details = new EventButtonDetails()
                {
                    buttonLabel = LangProvider.GetText("L0013"),
                    action = () =>
                    {
                    }
                },
                backKeyAction = () => { }
            };

            ModalPanel.Instance.NewChoice(modaDetails);
        }

        private void HideMenuAndRevive(bool canReviveAgain)
        {
            // canReviveAgain decides whether CheckAndPrompt stays registered for a later level
            // end.
            Hide(canReviveAgain);
            PauseMenuManager.Instance.Resume(true);
            // Passes the 3-second wait and 5-second invincibility constants, with an empty
            // completion callback.
            Player.Instance.Revive(TIME_TO_WAIT, TIME_INVINCIBLE, () => { });


            alreadyRevivedWithAds = true;
        }

        public void OnButtonReviveWatchingAds()
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = OnVideoResult;
                Advertisement.Show("rewardedVideo", options);
                // While the ad plays, the buttons are made non-interactable at their current
                // opacity. OnVideoResult turns them back on for every result.
                EnableButtons(false);
            }
            else
            {
                ShowErrorModal("L0267");
            }
        }

        /// <summary>
        /// Only a finished ad revives, with shield and health set to 1 each first. A skipped or
        /// failed ad shows its error and leaves the popup open for another choice.
        /// </summary>
        private void OnVideoResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Player.Instance.Shield.Shield = new SafeSByte(REVIVE_WITH_ADS_INITIAL_SHIELD);
                    Player.Instance.Health.Health = new SafeSByte(REVIVE_WITH_ADS_INITIAL_HEALTH);
                    HideMenuAndRevive(true);
                    break;
                case ShowResult.Skipped:
                    ShowErrorModal("L0268");
                    break;
                case ShowResult.Failed:
                    ShowErrorModal("L0269");
                    break;
            }
            EnableButtons(true);
        }

        public void CloseModal()
        {
            this.ModalTop.SetActive(false);
        }

        private void EnableButton(CanvasGroup btn, bool enable, float alpha)
        {
            btn.alpha = alpha;
            btn.interactable = enable;
        }

        /// <summary>
        /// Changes only interactability and keeps the button's present alpha, so buttons dimmed by
        /// Show stay dimmed.
        /// </summary>
        private void EnableButton(CanvasGroup btn, bool enable)
        {
            EnableButton(btn, enable, btn.alpha);
        }

        private void EnableButtons(bool enable, float alpha)
        {
            EnableButton(BtnWithCrystal, enable, alpha);
            EnableButton(BtnWithAds, enable, alpha);
            EnableButton(BtnNo, enable, alpha);
        }

        private void EnableButtons(bool enable)
        {
            EnableButton(BtnWithCrystal, enable);
            EnableButton(BtnWithAds, enable);
            EnableButton(BtnNo, enable);
        }

    }
}
