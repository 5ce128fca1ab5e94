/*
 * Puts gear objects into three transform slots, one per gear type: POWERUP, STATS and WEAPON, in
 * that order. SetGear fabricates the gear, removes whatever occupies the slot, parents the new
 * object there and calls its OnEquip hook. ClearGear removes a gear without replacing it, and
 * GetGear finds the gear component under a slot. The read-only flag is handed to GearFactory, and
 * a non-empty sprite layer is applied to every sprite under the new gear.
 */
using UnityEngine;
using Assets.Scripts.PlayerPkg.Gears;

namespace Assets.Scripts.PlayerPkg
{
    public class PlayerGears
    {
        private static readonly int GEAR_SLOT_ONE = 0;
        private static readonly int GEAR_SLOT_TWO = 1;
        private static readonly int GEAR_SLOT_THREE = 2;
        private static readonly int INVALID_GEAR_SLOT = -1;

        private Transform[] slotsGear;
        private bool readOnlyGears;
        private string spriteLayer;


        /// <summary>
        /// The short form passes no read-only flag and an empty layer, which leaves sorting layers
        /// as the prefab had them.
        /// </summary>
        public PlayerGears(Transform[] slotsGear) : this(slotsGear, false, string.Empty) { }
        public PlayerGears(Transform[] slotsGear, bool readOnlyGears, string spriteLayer)
        {
            this.slotsGear = slotsGear;
            this.readOnlyGears = readOnlyGears;
            this.spriteLayer = spriteLayer;
        }

        public void SetGear(GearType type, byte itemId)
        {
            // If the factory returns null, the current gear stays in place.
            GameObject gearPrefab = GearFactory.Instance.Fabricate(type, itemId, readOnlyGears);

            if (gearPrefab != null)
            {
                IGear gear = gearPrefab.GetComponent<IGear>();
                int slotIndex = ToSlotIndex(type);

                if(slotIndex == INVALID_GEAR_SLOT)
                    return;

                // Removing after the slot check keeps the old gear when the type has no slot.
                UnequipGear(slotIndex);

                // Passing false keeps the prefab's local position, rotation and scale relative to
                // the slot rather than its world placement.
                gearPrefab.transform.SetParent(slotsGear[slotIndex], false);

                gearPrefab.gameObject.SetActive(true);

                if (!spriteLayer.Equals(string.Empty))
                {
                    SpriteRenderer[] renderers = gearPrefab.GetComponentsInChildren<SpriteRenderer>();

                    foreach (SpriteRenderer renderer in renderers)
                    {
                        renderer.sortingLayerName = spriteLayer;
                    }
                }

                gear.OnEquip();
            }
        }

        public AbstractGear GetGear(GearType type)
        {
            Transform slotTransform = slotsGear[ToSlotIndex(type)];
            return slotTransform.GetComponentInChildren<AbstractGear>();
        }

        public void ClearGear(GearType gearType)
        {
            int slot = ToSlotIndex(gearType);
            if(slot == INVALID_GEAR_SLOT)
                return;

            UnequipGear(slot);
        }

        private void UnequipGear(int slot)
        {
            // A slot is treated as holding one gear, so this acts only when exactly one child is
            // present.
            if (slotsGear[slot].childCount == 1)
            {
                Transform currentItem = slotsGear[slot].GetChild(0);
                IGear currentGear = currentItem.GetComponent<IGear>();
                currentGear.OnUnequip();
                currentItem.gameObject.SetActive(false);
                // Detaching before Destroy matters because Unity destroys at the end of the frame:
                // the slot's childCount drops now, so a SetGear or GetGear in the same frame sees
                // only the new gear.
                currentItem.parent = null;
                UnityEngine.Object.Destroy(currentItem.gameObject);
            }
        }

        /// <summary>
        /// Unknown types map to -1, which SetGear and ClearGear check for before touching the
        /// slots.
        /// </summary>
        private static int ToSlotIndex(GearType gearType)
        {
            switch(gearType)
            {
                case GearType.POWERUP:
                    return GEAR_SLOT_ONE;
                case GearType.STATS:
                    return GEAR_SLOT_TWO;
                case GearType.WEAPON:
                    return GEAR_SLOT_THREE;
                default:
                    return INVALID_GEAR_SLOT;
            }
        }
    }
}
