/*
 * Adds one icon per supply under SupplyBase, cloned from a template, and plays the ShowActive
 * animation once if any icons were added.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.PlayerPkg.Supplies;

namespace Assets.Scripts.GUI.HUD
{
    class SuppliesHUD : MonoBehaviour
    {
        public Transform SupplyBase;
        public Transform SupplyItemReference;
        public Animator Animator;

        /// <summary>
        /// An empty list adds nothing and sets no trigger; earlier icons are not removed here, so
        /// each call adds to what is already shown.
        /// </summary>
        public void UpdateSupplies(List<AbstractSupply> supplies)
        {
            if (supplies.Count > 0)
            {
                foreach (AbstractSupply supply in supplies)
                {
                    Transform newSupplyItem = Instantiate(SupplyItemReference);
                    newSupplyItem.parent = SupplyBase;
                    newSupplyItem.gameObject.SetActive(true);
                    // Clones appear at half scale, and SetNativeSize then sizes the rect to the
                    // new sprite, so the sprite must be set first.
                    newSupplyItem.localScale = new Vector2(0.5f, 0.5f);
                    newSupplyItem.GetComponent<Image>().sprite = supply.Image;
                    newSupplyItem.GetComponent<Image>().SetNativeSize();
                }

                Animator.SetTrigger("ShowActive");
            }
        }
    }
}
