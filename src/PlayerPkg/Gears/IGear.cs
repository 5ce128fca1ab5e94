/*
 * Gear contract made of equip and unequip hooks plus a query for the gear's GearType.
 */
namespace Assets.Scripts.PlayerPkg.Gears {
    public interface IGear {
        void OnEquip();

        void OnUnequip();

        GearType GetGearType();
    }
}
