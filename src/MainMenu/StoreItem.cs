/*
 * Base for store entries: holds the widgets and colours shared by subclasses and forwards a
 * pointer click on the entry to its list handler.
 */
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    public class StoreItem : MonoBehaviour, IPointerClickHandler
    {
        public Image Panel;
        public Text NameText;
        public Text DescriptionText;
        public Image IconImage;

        public Color NormalTextColor;
        public Color NormalTitleColor;

        public IStoreItemListHandler StoreItemListHandler { get; set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            // StoreItemListHandler must be assigned before the first click, otherwise it is null
            // when this line runs.
            StoreItemListHandler.ItemClicked(this);
        }
    }
}
