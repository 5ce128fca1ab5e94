/*
 * Binds one toggle to whether a supply type is equipped, paid for in data points. Turning it on
 * charges the supply's price, and turning it off refunds the same amount. Start loads the saved
 * flag with events muted, then listens for changes. Each accepted change plays a sound, updates
 * the background opacity and writes the flag back into the player data.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg.Supplies;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.GUI
{
    internal class SupplyCheckBox : MonoBehaviour
    {
        public SupplyType type;

        public Image Background;
        public Toggle Toggle;

        public AudioClip EnableSound;
        public AudioClip DisableSound;

        private AbstractSupply supply;
        /// <summary>
        /// Set while this code itself assigns Toggle.isOn, so loading or reverting the toggle never
        /// charges, refunds or saves.
        /// </summary>
        private bool ignoreEvent;

        private void Start()
        {

            LoadValue();
            UpdateColor();
            Toggle.onValueChanged.AddListener(OnValueChanged);

        }

        void LoadValue()
        {
            ignoreEvent = true;

            // Indexes the saved flags by the enum's integer value, so the array must have a slot
            // for every SupplyType.
            Toggle.isOn = GameManager.Instance.MainPlayerData.EquippedSupplies[(int)type];
            supply = SupplyFactory.Instance.GetSupply(type);

            ignoreEvent = false;
        }

        public void OnValueChanged(bool value)
        {
            if (!ignoreEvent)
            {
                if (Toggle.isOn)
                {
                    // The tip is shown on each purchase until the help panel is closed with the
                    // back key, which clears the preference.
                    if (Core.GamePreferences.SHOW_SUPPLY_BUY_TIP.GetValue())
                    {
                        HelpPanel.Instance.ShowHelp(
                        new HelpPanelDetails()
                        {
                            description = LangProvider.GetText("L0034"),
                            animatorType = HelpPanelAnimators.AnimatorType.SUPPLY_HELP,
                            backKeyAction = () =>
                            {
                                Core.GamePreferences.SHOW_SUPPLY_BUY_TIP.SetValue(false);
                            }
                        }
                        );
                    }

                    // With too few data points, the player sees a modal and the toggle is switched
                    // back off with events muted. That leaves no charge, no saved change and the
                    // colour as before.
                    if (!GameManager.Instance.MainPlayerData.DataPointManager.HaveEnoughtCoin(supply.SafePrice))
                    {
                        ModalPanelDetails modalDetails = new ModalPanelDetails()
                        {
                            question = string.Format(LangProvider.GetText("L0012"), supply.Price),

                            button1Details = new EventButtonDetails()
                            {
                                buttonLabel = LangProvider.GetText("L0013"),
                                action = () =>
                                {
                                }
                            },
                            backKeyAction = () => { }
                        };

                        ModalPanel.Instance.NewChoice(modalDetails);
                        ignoreEvent = true;
                        Toggle.isOn = false;
                        ignoreEvent = false;
                        return;
                    }
                    GameManager.Instance.MainPlayerData.DataPointManager.Decrement(supply.SafePrice);
                    FX.SoundManager.Instance.PlayAudio(EnableSound);

                }
                else
                {
                    // Unequipping refunds the full price, so equipping and then unequipping leaves
                    // the balance unchanged.
                    GameManager.Instance.MainPlayerData.DataPointManager.Increment(supply.SafePrice);
                    FX.SoundManager.Instance.PlayAudio(DisableSound);
                }

                UpdateColor();
                GameManager.Instance.MainPlayerData.EquippedSupplies[(int)type] = Toggle.isOn;
            }
        }

        void UpdateColor()
        {
            // White at full opacity when on and half opacity when off.
            Background.color = new Color(1f, 1f, 1f, Toggle.isOn ? 1f : 0.5f);
        }
    }
}
