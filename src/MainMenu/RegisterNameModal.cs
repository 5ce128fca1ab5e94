/*
 * Modal that asks for a nickname, checks it with PlayerNicknameConvention and saves it on success.
 * Show resets the form and stores a close callback. Confirming locks the form and starts a
 * 30-second countdown. The check callback only sets flags, which FixedUpdate turns into closing,
 * an error modal or an error label. If the countdown runs out first, the error modal is shown and
 * the late result is ignored.
 */
using Assets.Scripts.Core;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.Utils;

namespace Assets.Scripts.MainMenu
{
    class RegisterNameModal : MenuForm
    {
        /// <summary>
        /// Seconds, counted down by fixed time steps; at a 0.02 s step this lasts 1500 ticks.
        /// </summary>
        private const int TIMEOUT = 30;

        public Text ErrorLabel;
        public InputField NameInput;
        public Button BtnConfirm;
        public GameObject LoadingIndicator;

        private UnityEngine.Events.UnityAction onClose;

        public static RegisterNameModal Instance;

        /// <summary>
        /// Set by OnFinishedCheck and consumed in FixedUpdate, so the UI reacts on the next fixed
        /// step.
        /// </summary>
        private bool processClose = false;
        private bool processError = false;
        private string processShowNameError = null;
        private float timeoutLeft;
        private bool timeout = false;
        private bool canClose = true;

        private void Awake()
        {
            if (Instance == null) Instance = this;
            else Destroy(gameObject);
        }

        private void FixedUpdate()
        {

            if (processClose)
            {
                processClose = false;
                this.Close();
            }

            if (processError)
            {
                processError = false;
                this.ShowErrorModal();
            }

            // This value is not cleared here, so the label is written again on each step until
            // Show resets it.
            if (processShowNameError != null)
            {
                this.ShowError(processShowNameError);
            }

            if (timeoutLeft > 0)
            {
                timeoutLeft -= Time.fixedDeltaTime;
                // Zero is crossed once per countdown, because timeoutLeft stays at or below zero
                // until BlockInteraction(true) sets it again.
                if (timeoutLeft <= 0)
                {
                    timeout = true;
                    this.ShowErrorModal();
                }
            }

        }

        private void ShowErrorModal()
        {
            var detailsModal = new ModalPanelDetails
            {
                question = LangProvider.GetText("L0067"),
                backKeyAction = delegate
                {
                    // Unlocks first, because Close returns early while canClose is false.
                    this.BlockInteraction(false);
                    this.Close();
                },
                button1Details = new EventButtonDetails
                {
                    buttonLabel = LangProvider.GetText("L0013"),
                    action = delegate
                    {
                        this.BlockInteraction(false);
                        this.Close();
                    }
                }

            };
            ModalPanel.Instance.NewChoice(detailsModal);
        }


        public void Show(UnityAction onClose)
        {
            this.Open();
            // Unlocking here also zeroes any countdown left over from a previous use.
            this.BlockInteraction(false);
            this.processClose = false;
            this.processError = false;
            this.processShowNameError = null;
            this.timeout = false;
            this.onClose = onClose;
            this.ErrorLabel.gameObject.SetActive(false);
            this.NameInput.text = string.Empty;
            this.NameInput.characterLimit = PlayerData.NICKNAME_MAX_CHARACTERS;
        }

        private void BlockInteraction(bool block)
        {
            this.LoadingIndicator.SetActive(block);
            // While blocked, Close does nothing, so the modal cannot be dismissed during the
            // check.
            this.canClose = !block;
            this.BtnConfirm.interactable = !block;
            this.NameInput.interactable = !block;
            this.timeoutLeft = block ? TIMEOUT : 0;
        }


        public override void Close()
        {
            if (!canClose)
            {
                return;
            }
            base.Close();
            // onClose is set only in Show, so Show must run before any Close.
            this.onClose();
        }


        public void OnButtonConfirmClick()
        {
            this.BlockInteraction(true);
            // The name is trimmed before checking, and the same trimmed text is stored on success.
            PlayerNicknameConvention.Instance.CheckNickname(NameInput.text.Trim(), OnFinishedCheck);
        }

        private void ShowError(string error)
        {
            this.ErrorLabel.gameObject.SetActive(true);
            this.ErrorLabel.text = LangProvider.GetText(error);
        }

        private void OnFinishedCheck(byte result, string error)
        {
            // After a timeout any result is dropped, even a success, so the nickname stays
            // unsaved.
            if (timeout) return;
            this.BlockInteraction(false);
            if (error != null)
            {
                this.processError = true;
            }
            else
            {
                switch (result)
                {
                    // Result 0 accepts the name, and 1 to 3 pick the error text key shown under
                    // the input. Any other value is treated like a service error.
                    case 0:
                        GameManager.Instance.MainPlayerData.Nickname = NameInput.text.Trim();
                        GameManager.Instance.SaveGameData();
                        GameManager.Instance.SyncronizeWithCloud();
                        processClose = true;
                        break;
                    case 1:
                        processShowNameError = "L0066";
                        break;
                    case 2:
                        processShowNameError = "L0064";
                        break;
                    case 3:
                        processShowNameError = "L0065";
                        break;
                    default:
                        processError = true;
                        break;
                }
            }
        }

    }
}
