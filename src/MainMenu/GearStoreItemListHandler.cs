/*
 * Lists every gear of the type held in GearType, which must be set before GetItemList, and runs
 * the buy and equip flow for them. Each list item gets its state from player data: the index equal
 * to the equipped id is EQUIPPED, indices found in OwnedGears are OWNED, and the rest are
 * FOR_SALE. Clicking a for-sale item spends datapoints after a confirmation. Clicking an owned
 * item equips it and demotes the item held in selectedItem. A purchase syncs the game store and an
 * equip saves the ranking through the cloud manager.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Analytics;
    using Assets.Scripts.Core;
    using Assets.Scripts.FX;
    using Assets.Scripts.GUI;
    using Assets.Scripts.PlayerPkg.Gears;
    using Assets.Scripts.Utils;
    using System;
    using UnityEngine;

    public class GearStoreItemListHandler : MonoBehaviour, IStoreItemListHandler
    {
        public GameObject NormalItemPrefab;
        public GameObject PowerUpItemPrefab;
        public AudioClip SelectItemAudio;
        public AudioClip PurchasedItemAudio;
        public AudioClip EquipItemAudio;
        /// <summary>
        /// The list item currently marked EQUIPPED. It stays null when no listed gear matches the
        /// equipped id, and EquipItem uses it to demote the old item.
        /// </summary>
        private StoreGearItem selectedItem;

        private StoreGearItem[] storeItems;

        public GearType GearType { get; set; }

        #region IStoreItemListHandler implementation

        public GameObject[] GetItemList()
        {
            var gears = GearFactory.Instance.GetGears(GearType, false);
            var goArray = new GameObject[gears.Length];

            storeItems = new StoreGearItem[gears.Length];
            // Reset because the previous list's items are replaced by this call.
            this.selectedItem = null;

            for (var i = 0; i < gears.Length; i++)
            {
                // The prefab is picked by gear type. For a type other than the three handled,
                // InstantiateListItem returns null and GetComponent cannot be called on it.
                var gearGo = InstantiateListItem(GearType);
                var storeGearItem = gearGo.GetComponent<StoreGearItem>();

                storeItems[i] = storeGearItem;

                storeGearItem.Gear = gears[i];
                storeGearItem.StoreItemListHandler = this;

                // The equipped id is compared with the list index, so gear i is assumed to have Id
                // i. For example, if EquippedGears[WEAPON] is 2, the third weapon item starts as
                // EQUIPPED.
                if (GameManager.Instance.MainPlayerData.EquippedGears[GearType] == i)
                {
                    this.selectedItem = storeGearItem;
                    this.selectedItem.SetState(StoreItemState.EQUIPPED);
                }
                else
                {
                    // Ownership is checked by list index, stored as a byte in OwnedGears.
                    if (GameManager.Instance.MainPlayerData.OwnedGears[GearType].Contains((byte)i))
                    {
                        storeGearItem.SetState(StoreItemState.OWNED);
                    }
                    else
                    {
                        storeGearItem.SetState(StoreItemState.FOR_SALE);
                    }
                }

                goArray[i] = gearGo;
            }

            return goArray;
        }

        public void ItemClicked(StoreItem storeItem)
        {
            var storeGearItem = (StoreGearItem)storeItem;

            // The item's current state, set in GetItemList or by later clicks, decides what a
            // click does.
            switch (storeGearItem.State)
            {
                case StoreItemState.FOR_SALE:
                    SoundManager.Instance.PlayAudio(SelectItemAudio);

                    // The balance is checked once, before the modal. Datapoints are only deducted
                    // in the confirm delegate.
                    if (GameManager.Instance.MainPlayerData.DataPointManager.HaveEnoughtCoin(storeGearItem.Gear.SafeValue))
                    {
                        var gearName = LangProvider.GetText(storeGearItem.Gear.Name);

                        ModalPanel.Instance.Choice(string.Format(LangProvider.GetText("L0011"), gearName, storeGearItem.Gear.Value.ToString()),
                                                delegate
                                                {
                                                    SoundManager.Instance.PlayAudio(PurchasedItemAudio);

                                                    // Confirming marks the item OWNED, deducts
                                                    // datapoints and records the id under the gear's own
                                                    // type. It then logs the purchase, possibly equips
                                                    // the item, and finally syncs the game store.
                                                    storeGearItem.SetState(StoreItemState.OWNED);

                                                    GameManager.Instance.MainPlayerData.DataPointManager.Decrement(storeGearItem.Gear.SafeValue);

                                                    GameManager.Instance.MainPlayerData.OwnedGears[storeGearItem.Gear.GetGearType()].Add(storeGearItem.Gear.Id);

                                                    AlroniaAnalytics.LogGearBuy(storeGearItem.Gear.GetGearType(), storeGearItem.Gear.Id);

                                                    // When nothing in this list is equipped, the first
                                                    // gear bought is equipped at once.
                                                    if (this.selectedItem == null)
                                                    {
                                                        EquipItem(storeGearItem);
                                                    }

                                                    AwsCloudManager.Instance.GetGameStore().Syncronize();
                                                },
                                                delegate { },
                                                delegate { });
                    }
                    else
                    {
                        // Without enough datapoints, a one-button notice shows the gear's price.
                        var panelDetails = new ModalPanelDetails()
                                               {
                                                   question = string.Format(LangProvider.GetText("L0012"), storeGearItem.Gear.Value),
                                                   button1Details = new EventButtonDetails()
                                                                        {
                                                                            buttonLabel = LangProvider.GetText("L0013"),
                                                                            action = delegate { }
                                                                        },
                                                   backKeyAction = delegate { }
                                               };

                        ModalPanel.Instance.NewChoice(panelDetails);
                    }

                    break;
                case StoreItemState.OWNED:

                    // Equipping an owned gear costs nothing.
                    EquipItem(storeGearItem);

                    break;
                // Clicking the equipped item only plays the select sound.
                case StoreItemState.EQUIPPED:

                    SoundManager.Instance.PlayAudio(SelectItemAudio);

                    break;
            }
        }

        #endregion

        /// <summary>
        /// The new item is marked EQUIPPED before the old one is demoted to OWNED. Then
        /// selectedItem, the equipped id in player data and the cloud ranking save are updated in
        /// that order.
        /// </summary>
        private void EquipItem(StoreGearItem item)
        {
            SoundManager.Instance.PlayAudio(EquipItemAudio);

            item.SetState(StoreItemState.EQUIPPED);

            if (this.selectedItem != null)
            {
                this.selectedItem.SetState(StoreItemState.OWNED);
            }

            this.selectedItem = item;

            GameManager.Instance.MainPlayerData.EquippedGears[item.Gear.GetGearType()] = item.Gear.Id;

            AwsCloudManager.Instance.GetRanking().Save();
        }

        private GameObject InstantiateListItem(GearType gearType)
        {
            switch (gearType)
            {
                case GearType.WEAPON:
                // WEAPON and STATS share one prefab, and POWERUP uses its own.
                case GearType.STATS:
                    return Instantiate(NormalItemPrefab);
                case GearType.POWERUP:
                    return Instantiate(PowerUpItemPrefab);
            }

            return null;
        }

        /// <summary>
        /// Sizes every icon to its sprite. It depends on GetItemList having filled storeItems.
        /// </summary>
        public void FinishedLoad()
        {
            for (var i = 0; i < storeItems.Length; i++)
            {
                storeItems[i].IconImage.SetNativeSize();
            }
        }
    }
}
