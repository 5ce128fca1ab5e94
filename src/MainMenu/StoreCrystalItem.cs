/*
 * Shows one crystal-store entry and keeps its price text current. Setting ItemDefinition fills in
 * the name, description and icon. It then picks one of two price panels by item type. Exchange
 * items show their fixed crystal price. Every other type shows a real-money price and subscribes
 * to the store's initialization, so the label and description are rebuilt once store products can
 * be read. Until then the price falls back to a localized placeholder text, and the listener is
 * removed when the object is destroyed.
 */
using Assets.Scripts.Core.Store;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    public class StoreCrystalItem : StoreItem
    {
        public GameObject PriceInCurrencyPanel;
        public Text PriceInCurrencyLabel;
        public GameObject PriceInCrystalPanel;
        public Text PriceInCrystalLabel;

        private StoreCrystalItemDefinition itemDefinition;
        public StoreCrystalItemDefinition ItemDefinition
        {
            get { return itemDefinition; }
            set { SetDefinition(value); }
        }

        /// <summary>
        /// Order matters here. The description already needs the price, and itemDefinition is
        /// stored before the listener is added because the callback reads the field rather than the
        /// argument.
        /// </summary>
        private void SetDefinition(StoreCrystalItemDefinition definition)
        {
            NameText.text = LangProvider.GetText(definition.Name);
            DescriptionText.text = FormatDescription(definition);

            IconImage.sprite = definition.Icon;

            itemDefinition = definition;

            if (definition.ItemType == StoreCrystalItemType.EXCHANGE)
            {
                PriceInCrystalPanel.SetActive(true);
                PriceInCurrencyPanel.SetActive(false);
                PriceInCrystalLabel.text = GetItemPrice(definition);
            }
            else
            {
                PriceInCurrencyPanel.SetActive(true);
                PriceInCrystalPanel.SetActive(false);
                PriceInCurrencyLabel.text = GetItemPrice(definition);

                // Only non-exchange items subscribe, because only their price depends on store
                // product data.
                AlroniaStore.Instance.AddOnInitializedListener(OnStoreInitialized);
            }
        }
        void OnDestroy()
        {
            AlroniaStore.Instance.RemoveOnInitializedListener(OnStoreInitialized);
        }

        public void OnStoreInitialized()
        {
            PriceInCurrencyLabel.text = GetItemPrice(itemDefinition);
            DescriptionText.text = FormatDescription(itemDefinition);
        }

        private string FormatDescription(StoreCrystalItemDefinition definition)
        {
            // The localized description is used as a format string, with {0} receiving Value and
            // {1} the price text. With Value 100, a "{0}" placeholder becomes "100".
            return string.Format(LangProvider.GetText(definition.Description), definition.Value, GetItemPrice(definition));
        }

        private static string GetItemPrice(StoreCrystalItemDefinition definition)
        {
            switch (definition.ItemType)
            {
                case StoreCrystalItemType.BUY_CRYSTALS:
                    if (!AlroniaStore.IsInitialized())
                    {
                        // Before the store is initialized, a localized placeholder stands in for
                        // the price.
                        return LangProvider.GetText("L0059");
                    }
                    else
                    {
                        Product product = AlroniaStore.StoreController.products.WithID(definition.SoomlaID);
                        string localPrice = product.metadata.localizedPriceString;
                        // A null, empty or whitespace-only price falls back to the same
                        // placeholder used before initialization.
                        return localPrice == null || localPrice.Trim().Equals(string.Empty) ? LangProvider.GetText("L0059") : localPrice;
                    }

                case StoreCrystalItemType.EXCHANGE:
                    // The crystal price has no currency sign: Price 50 becomes "50".
                    return definition.Price.ToString();
            }
            // Types other than the two handled return null.
            return null;
        }
    }
}
