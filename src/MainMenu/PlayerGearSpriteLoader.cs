/*
 * Builds a PlayerGears over the slot transforms in Awake and applies the equipped power-up, stats
 * and weapon ids from given player data. Awake must have run before LoadData is called.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.PlayerPkg;
    using Assets.Scripts.PlayerPkg.Gears;
    using UnityEngine;

    public class PlayerGearSpriteLoader : MonoBehaviour
    {
        public Transform[] slotsGear;
        public string sortingLayer;

        private PlayerGears Gears { get; set; }

        private void Awake()
        {
            Gears = new PlayerGears(this.slotsGear, true, this.sortingLayer);
        }

        /// <summary>
        /// Only the three gear types shown are applied, each from its entry in EquippedGears.
        /// </summary>
        public void LoadData(PlayerData data)
        {
            Gears.SetGear(GearType.POWERUP, data.EquippedGears[GearType.POWERUP]);
            Gears.SetGear(GearType.STATS, data.EquippedGears[GearType.STATS]);
            Gears.SetGear(GearType.WEAPON, data.EquippedGears[GearType.WEAPON]);
        }
    }
}
