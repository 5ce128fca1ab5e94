/*
 * Fills the crystal store list from the definitions set in the inspector and acts on clicks on its
 * items. Start asks the store singleton to set up purchasing. Exchange items trade crystals for
 * datapoints after a confirmation modal, and buy-crystal items pass a product id to the store
 * singleton. GetItemList must run before FinishedLoad, because it fills the array that
 * FinishedLoad walks.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Analytics;
    using Assets.Scripts.Core;
    using Assets.Scripts.Core.Store;
    using Assets.Scripts.FX;
    using Assets.Scripts.GUI;
    using Assets.Scripts.Security;
    using Assets.Scripts.Utils;
    using UnityEngine;
    using UnityEngine.Events;

    public class CrystalDatapointStoreItemListHandler : MonoBehaviour, IStoreItemListHandler
    {
        public GameObject ItemPrefab;
        public StoreCrystalItemDefinition[] ItemDefinitions;
        public AudioClip SelectItemAudio;

        /// <summary>
        /// Filled by GetItemList and read by FinishedLoad. If FinishedLoad runs before any list has
        /// been built, this is still null.
        /// </summary>
        private StoreItem[] storeItems;

        private void Start()
        {
            AlroniaStore.Instance.InitializePurchasing();
        }



        #region IStoreItemListHandler implementation

        public GameObject[] GetItemList()
        {
            var goArray = new GameObject[ItemDefinitions.Length];

            // Each call replaces the array, so FinishedLoad only resizes icons of the latest
            // batch.
            storeItems = new StoreItem[ItemDefinitions.Length];

            for (var i = 0; i < ItemDefinitions.Length; i++)
            {
                // One prefab instance is made per definition, and slot i of both arrays matches
                // definition i. ItemPrefab must carry a StoreCrystalItem component for the lines
                // below to work.
                var storeCrystalItemGO = Instantiate(ItemPrefab);
                var storeCrystalItem = storeCrystalItemGO.GetComponent<StoreCrystalItem>();

                storeItems[i] = storeCrystalItem;

                storeCrystalItem.ItemDefinition = ItemDefinitions[i];
                storeCrystalItem.StoreItemListHandler = this;

                goArray[i] = storeCrystalItemGO;
            }

            return goArray;
        }

        public void ItemClicked(StoreItem item)
        {
            // The cast assumes the item came from this handler's list. Any other StoreItem subtype
            // throws InvalidCastException.
            var storeItem = (StoreCrystalItem)item;
            var storeCrystalItemDefinition = storeItem.ItemDefinition;

            SoundManager.Instance.PlayAudio(SelectItemAudio);

            switch (storeCrystalItemDefinition.ItemType)
            {
                case StoreCrystalItemType.EXCHANGE:

                    // The price is read from SafePrice and narrowed to uint for the balance check.
                    // The check runs once, before the modal opens, and nothing is deducted until
                    // the player confirms.
                    if (GameManager.Instance.MainPlayerData.CrystalsManager.HaveEnoughtCoin(new SafeUInt((uint)storeCrystalItemDefinition.SafePrice.GetValue())))
                    {
                        // Only the first delegate changes player data. The other two are empty, so
                        // dismissing the modal leaves both balances as they were.
                        ModalPanel.Instance.Choice(string.Format(LangProvider.GetText("L0264"), storeCrystalItemDefinition.Price.ToString(), storeCrystalItemDefinition.Value.ToString()),
                            delegate
                            {
                                // Crystals are taken first and then datapoints are added by
                                // SafeValue. For example, a price of 10 and a value of 500 turn 10
                                // crystals into 500 datapoints.
                                GameManager.Instance.MainPlayerData.CrystalsManager.Decrement(new SafeUInt((uint)storeCrystalItemDefinition.SafePrice.GetValue()));
                                GameManager.Instance.MainPlayerData.DataPointManager.Increment(storeCrystalItemDefinition.SafeValue);

                                AlroniaAnalytics.LogExchangeCrystal(storeCrystalItemDefinition.Price);
                            },
                            delegate
                            {

                            },
                            delegate
                            {

                            });
                    }
                    else
                    {
                        // Without enough crystals, a single-button notice is shown and no balance
                        // changes.
                        ShowModal(LangProvider.GetText("L0265"));
                    }

                    break;
                case StoreCrystalItemType.BUY_CRYSTALS:
                    // No balance is touched here; the purchase is handed to the store singleton by
                    // its product id.
                    AlroniaStore.Instance.BuyProductID(storeCrystalItemDefinition.SoomlaID);
                    break;
                // Other item types only play the select sound.
                default:
                    break;
            }
        }

        public void FinishedLoad()
        {
            for (var i = 0; i < storeItems.Length; i++)
            {
                storeItems[i].IconImage.SetNativeSize();
            }
        }

        #endregion

        /// <summary>
        /// Builds a one-button modal whose button and back key both close it without further
        /// action.
        /// </summary>
        private static void ShowModal(string formatedMsg)
        {
            var panelDetails = new ModalPanelDetails()
                                   {
                                       question = formatedMsg,
                                       button1Details = new EventButtonDetails()
                                           {
                                               buttonLabel = LangProvider.GetText("L0013"),
                                               action = delegate { }
                                           },
                                       backKeyAction = delegate { }
                                   };

            ModalPanel.Instance.NewChoice(panelDetails);
        }

    }

}
