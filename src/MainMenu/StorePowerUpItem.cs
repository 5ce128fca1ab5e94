/*
 * A gear entry that also shows the power-up's own icon when the assigned gear is a PowerUpGear.
 */
using Assets.Scripts.PlayerPkg.Gears;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    public class StorePowerUpItem : StoreGearItem
    {
        public Image PowerUpIcon;

        protected override void SetGear(AbstractGear value)
        {
            base.SetGear(value);
            if (value is PowerUpGear)
            {
                PowerUpIcon.sprite = ((PowerUpGear)value).powerUpIcon;
            }
            else
            {
                // Other gear types keep the base fields and only log a message, leaving
                // PowerUpIcon unchanged.
                Debug.Log("Tentou setar em um PowerUpStoreItem um item que não é um PowerUpGear");
            }
        }
    }
}
