/*
 * Shows one gear offer in a store list and switches its look between for-sale, owned and equipped
 * states. Assigning Gear copies the gear's localized name and description, its value and its icon
 * into the inherited widgets. Subclasses can extend this through the virtual SetGear. SetState
 * toggles the for-sale and selected panels, the text colours and the equip label, then records the
 * state.
 */
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    public class StoreGearItem : StoreItem
    {
        public Text ValueText;

        public GameObject ForSalePanel;
        public GameObject SelectedPanel;

        public Color ForSaleTextColor;

        public Text EquipLabel;
        public StoreItemState State { get; set; }

        private AbstractGear gear;
        public AbstractGear Gear
        {
            get
            {
                return gear;
            }
            set
            {
                SetGear(value);
            }
        }
        protected virtual void SetGear(AbstractGear value)
        {
            // The gear is stored first because the following lines read the field, not the
            // argument.
            gear = value;

            NameText.text = LangProvider.GetText(gear.Name);
            DescriptionText.text = LangProvider.GetText(gear.Description);
            ValueText.text = gear.Value.ToString();

            // Without an icon the image object is hidden. With one, SetNativeSize resizes the
            // image to the sprite's own pixel size.
            if (gear.icon != null)
            {
                IconImage.sprite = gear.icon;
                IconImage.gameObject.SetActive(true);
                IconImage.SetNativeSize();
            }
            else
            {
                IconImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A state outside the three handled cases leaves the widgets as they were but is still
        /// stored in State.
        /// </summary>
        public void SetState(StoreItemState state)
        {
            switch (state)
            {
                case StoreItemState.FOR_SALE:
                    ForSalePanel.SetActive(true);
                    SelectedPanel.SetActive(false);
                    NameText.color = ForSaleTextColor;
                    DescriptionText.color = ForSaleTextColor;

                    EquipLabel.gameObject.SetActive(false);
                    break;
                case StoreItemState.OWNED:
                    ForSalePanel.SetActive(false);
                    SelectedPanel.SetActive(false);
                    NameText.color = NormalTitleColor;
                    DescriptionText.color = NormalTextColor;

                    EquipLabel.gameObject.SetActive(true);
                    // Owned and equipped items use different localized label texts and different
                    // label colours.
                    EquipLabel.text = LangProvider.GetText("L0082");
                    EquipLabel.color = ForSaleTextColor;
                    break;
                case StoreItemState.EQUIPPED:
                    ForSalePanel.SetActive(false);
                    SelectedPanel.SetActive(true);
                    NameText.color = NormalTitleColor;
                    DescriptionText.color = NormalTextColor;

                    EquipLabel.gameObject.SetActive(true);
                    EquipLabel.text = LangProvider.GetText("L0083");
                    EquipLabel.color = NormalTitleColor;
                    break;
            }

            State = state;
        }
    }
}
