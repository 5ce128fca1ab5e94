/*
 * Supplies the store item objects and reacts both to an item click and to the end of loading.
 */
using UnityEngine;

namespace Assets.Scripts.MainMenu {
    public interface IStoreItemListHandler {
        GameObject[] GetItemList();

        void ItemClicked(StoreItem item);

        void FinishedLoad();
    }
}
