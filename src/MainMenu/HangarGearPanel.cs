/*
 * Shows the name and icon of the player's equipped gear for one gear type. UpdateItem turns both
 * widgets on and sets a default text, then swaps in the gear's name and sprite when the factory
 * returns a gear for the equipped id.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Core;
    using Assets.Scripts.PlayerPkg.Gears;
    using Assets.Scripts.Utils;
    using UnityEngine;
    using UnityEngine.UI;

    public class HangarGearPanel : MonoBehaviour
    {
        public GearType type;
        public Text itemNameText;
        public Image itemImageUI;
        public bool showTitle;

        public void UpdateItem()
        {
            itemNameText.gameObject.SetActive(true);
            itemImageUI.gameObject.SetActive(true);

            itemNameText.text = LangProvider.GetText("L0075");

            // The returned gear is tested through Unity's object-to-bool conversion, which is
            // false for null or destroyed objects; the lookup is then repeated to use the value.
            if (GearFactory.Instance.GetGear(type, GameManager.Instance.MainPlayerData.EquippedGears[type], false))
            {
                var gear = GearFactory.Instance.GetGear(type, GameManager.Instance.MainPlayerData.EquippedGears[type], false);

                itemNameText.text = LangProvider.GetText(gear.Name);

                // With an icon, the name is hidden unless showTitle is set. Without one, the name
                // stays and the image keeps its previous sprite.
                if (gear.icon != null)
                {
                    if (!showTitle)
                    {
                        itemNameText.gameObject.SetActive(false);
                    }

                    itemImageUI.sprite = gear.icon;
                    itemImageUI.SetNativeSize();
                }
            }
        }
    }
}
