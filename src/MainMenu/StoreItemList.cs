/*
 * Fills a scroll content area with entries supplied by a handler, destroying any entries from the
 * previous load first.
 */
using Assets.Scripts.PlayerPkg.Gears;
using UnityEngine;

namespace Assets.Scripts.MainMenu
{
    public class StoreItemList : MonoBehaviour
    {
        public Transform ContentRect;

        private GameObject[] items;

        public void LoadItems(IStoreItemListHandler handler)
        {
            CleanList();
            items = handler.GetItemList();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetActive(true);
                // Passing false for worldPositionStays makes each item keep its local layout
                // values under ContentRect instead of preserving its world position.
                items[i].transform.SetParent(ContentRect, false);
            }
            // This is called even when the handler returned an empty array.
            handler.FinishedLoad();
        }

        public void CleanList()
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    Destroy(item);
                }
                // Clearing the field makes a second CleanList call do nothing.
                items = null;
            }
        }
    }
}
