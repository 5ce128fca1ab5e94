/*
 * Drives one upgrade row of the main menu for the player attribute chosen by AttributeType. Start
 * picks that attribute from the player data and draws it as a row of bars plus a price label. A
 * click opens one of three modals: the attribute is already at its limit, the player has too few
 * data points, or a confirmation. Accepting the confirmation increments the attribute, charges the
 * price, redraws the row, syncs with the cloud and notifies OnUpgradeAttribute.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Security;
using Assets.Scripts.FX;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.MainMenu
{
    public class AttributePanel : MonoBehaviour
    {
        public Text ValueLabel;
        public GameObject[] ValueBars;

        public AttributePanelType AttributeType;

        public string AttributeName;

        public AudioClip IncrementAttributeAudio;

        /// <summary>
        /// Chosen once in Start from the five handled panel types and used by every later draw and
        /// click.
        /// </summary>
        private IPlayerAttribute attribute;

        /// <summary>
        /// Optional callback, run only after an upgrade has succeeded and been paid for.
        /// </summary>
        public UnityAction OnUpgradeAttribute
        {
            get;
            set;
        }

        // Use this for initialization
        void Start()
        {
            switch (AttributeType)
            {
                case AttributePanelType.HEALTH:
                    attribute = GameManager.Instance.MainPlayerData.Health;
                    break;
                case AttributePanelType.PROPELLANT:
                    attribute = GameManager.Instance.MainPlayerData.Propellant;
                    break;
                case AttributePanelType.PROPELLANT_REGEN:
                    attribute = GameManager.Instance.MainPlayerData.PropellantRegen;
                    break;
                case AttributePanelType.SHIELD:
                    attribute = GameManager.Instance.MainPlayerData.Shield;
                    break;
                case AttributePanelType.SHIELD_REGEN:
                    attribute = GameManager.Instance.MainPlayerData.ShieldRegen;
                    break;
            }
            UpdateLabels();
        }

        private void UpdateLabels()
        {

            // Bars are lit from the left up to the attribute's value: a value of 3 with 5 bars
            // shows bars 0 to 2 and hides bars 3 and 4.
            for (var i = 0; i < ValueBars.Length; i++)
            {
                if (i < attribute.GetValue().GetValue())
                {
                    ValueBars[i].SetActive(true);
                }
                else
                {
                    ValueBars[i].SetActive(false);
                }
            }

            // A price of zero or below is shown as MAX instead of a number.
            if (attribute.GetPriceToIncrement().GetValue() <= 0)
            {
                ValueLabel.text = "MAX";
            }
            else
            {
                ValueLabel.text = attribute.GetPriceToIncrement().ToString();
            }
        }

        public void OnIncrementClick()
        {
            // The limit check comes first, so a maxed attribute shows its modal before any price
            // check.
            if (!attribute.CanIncrement())
            {
                ModalPanelDetails modalDetails = new ModalPanelDetails()
                {
                    question = LangProvider.GetText("L0042"),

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

                return;
            }
            CoinManager dataPointManager = GameManager.Instance.MainPlayerData.DataPointManager;

            // The signed price is converted to unsigned only for this balance check.
            if (dataPointManager.HaveEnoughtCoin(new SafeUInt((uint)attribute.GetPriceToIncrement().GetValue())))
            {


                // The price is captured before the dialog opens, so the amount charged on confirm
                // is the one shown in the question, read before Increment runs.
                SafeInt priceToIncrement = attribute.GetPriceToIncrement();

                ModalPanelDetails modalDetails = new ModalPanelDetails()
                {
                    question = string.Format(LangProvider.GetText("L0048"), LangProvider.GetText(AttributeName), priceToIncrement),

                    button2Details = new EventButtonDetails()
                    {
                        buttonLabel = LangProvider.GetText("L0009"),
                        action = () =>
                        {
                            // Data points are taken only when Increment reports success; the
                            // balance is not checked again when the player confirms.
                            if (attribute.Increment())
                            {
                                SoundManager.Instance.PlayAudio(IncrementAttributeAudio);
                                GameManager.Instance.MainPlayerData.DataPointManager.Decrement(new SafeUInt((uint)priceToIncrement.GetValue()));
                                UpdateLabels();
                                GameManager.Instance.SyncronizeWithCloud();
                                if (OnUpgradeAttribute != null)
                                {
                                    OnUpgradeAttribute();
                                }
                            }
                        }
                    },

                    button1Details = new EventButtonDetails()
                    {
                        buttonLabel = LangProvider.GetText("L0010"),
                        action = () =>
                        {
                        }
                    },
                    backKeyAction = () => { }
                };

                ModalPanel.Instance.NewChoice(modalDetails);
            }
            else
            {
                // Shown when the balance is below the current price; nothing changes.
                ModalPanelDetails modalDetails = new ModalPanelDetails()
                {
                    question = string.Format(LangProvider.GetText("L0012"), attribute.GetPriceToIncrement()),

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
            }

        }
    }
}
