/*
 * Settings panel that loads the sound, music, vibration, mini-HUD and language controls in Start.
 * Their values come from the managers and GamePreferences, and each change is written straight
 * back through the matching handler. Opening and closing are animated: Close only removes the
 * input listener, plays the back sound and fires the Close trigger. ForceClose performs the base
 * close. The change-nickname entry appears only for the guest nickname and opens
 * RegisterNameModal.
 */
using Assets.Scripts.Analytics;
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    class SettingsMenu : MenuForm
    {
        public Slider SoundSlider;
        public Slider MusicSlider;
        public Toggle ForceFeedbackToggle;
        public Toggle ShipMiniHUDToggle;
        public RadioGroup LanguagesRadio;
        public Animator Animator;
        public GameObject ChangeNicknameObject;

        public AudioClip enterButtonAudio;
        
        private void Start()
        {
            this.SoundSlider.value = SoundManager.Instance.GetVolume();
            this.MusicSlider.value = MusicManager.Instance.GetVolume();
            this.ForceFeedbackToggle.isOn = GamePreferences.FORCE_FEEDBACK.GetValue();
            this.ShipMiniHUDToggle.isOn = GamePreferences.SHIP_MINIHUD.GetValue();
            this.LanguagesRadio.SetValue(GamePreferences.LANGUAGE.GetValue());
            // The listener is attached after SetValue, so the initial value is not handled as a
            // user change.
            this.LanguagesRadio.SetValueListener(OnLanguageValueChange);
        }

        private void UpdateNicknameButton()
        {
            // Exact, case-sensitive match against the guest literal; any other nickname hides the
            // entry.
            this.ChangeNicknameObject.SetActive(GameManager.Instance.MainPlayerData.Nickname.Equals("Alronia Guest"));
        }

        public override void Close()
        {
            // Unlike Open, this does not call the base method; the base close happens in
            // ForceClose.
            InputController.Instance.RemoveListener(this);
            SoundManager.Instance.PlayAudio(backButtonAudio);
            this.Animator.SetTrigger("Close");
        }
        
        public override void Open()
        {
            SoundManager.Instance.PlayAudio(enterButtonAudio);
            base.Open();
            this.UpdateNicknameButton();
            this.Animator.SetTrigger("Open");
        }

        public void ForceClose()
        {
            base.Close();
        }
        
        /// <summary>
        /// Left empty because Close already plays backButtonAudio itself.
        /// </summary>
        public override void PlayCloseSound()
        {

        }

        public void OnLanguageValueChange(byte languageId)
        {
            Language language = (Language)languageId;

            // French is refused. A notice is shown and the radio is put back to the stored
            // language, which stays unchanged.
            if (language == Language.FR_FR)
            {
                var detailsModal = new ModalPanelDetails
                {
                    button1Details = new EventButtonDetails
                    {
                        action = delegate
                        {
                        },
                        buttonLabel = LangProvider.GetText("L0013")
                    }
                };
                detailsModal.question = LangProvider.GetText("L0033");
                detailsModal.backKeyAction = delegate
                {
                };
                ModalPanel.Instance.NewChoice(detailsModal);

                // The listener is detached while the radio is reset, so the reset does not
                // re-enter this handler and show the notice again.
                this.LanguagesRadio.SetValueListener(null);
                this.LanguagesRadio.SetValue(GamePreferences.LANGUAGE.GetValue());
                this.LanguagesRadio.SetValueListener(OnLanguageValueChange);

            }
            else
            {
                // The choice is saved at once. The dialog that follows only informs, and its
                // button does nothing.
                GamePreferences.LANGUAGE.SetValue(languageId);

                var detailsModal = new ModalPanelDetails
                {
                    button1Details = new EventButtonDetails
                    {
                        action = delegate
                        {
                        },
                        buttonLabel = LangProvider.GetText("L0013")
                    }
                };
                detailsModal.question = LangProvider.GetText("L0026");
                detailsModal.backKeyAction = delegate
                {
                };
                ModalPanel.Instance.NewChoice(detailsModal);
            }
        }

        public void OnSoundValueChange()
        {
            SoundManager.Instance.SetVolume(this.SoundSlider.value);
        }

        public void OnMusicValueChange()
        {
            MusicManager.Instance.SetVolume(this.MusicSlider.value);
        }

        public void OnForceFeedbackValueChange()
        {
            // Logged before saving, with the new toggle state.
            AlroniaAnalytics.LogActiveVibration(this.ForceFeedbackToggle.isOn);
            GamePreferences.FORCE_FEEDBACK.SetValue(this.ForceFeedbackToggle.isOn);
        }

        public void OnShipHUDValueChange()
        {
            GamePreferences.SHIP_MINIHUD.SetValue(this.ShipMiniHUDToggle.isOn);
        }

        public void OnChangeNicknameClick()
        {
            RegisterNameModal.Instance.Show(delegate
            {
                this.UpdateNicknameButton();
                MainMenuManager.Instance.SetMenuActive(false, !HideMainMenu);
            });
        }
    }
}
