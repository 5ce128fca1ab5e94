/*
 * A gear with no effect on equip or unequip; its type is whatever the serialized type field holds.
 */
namespace Assets.Scripts.PlayerPkg.Gears
{

    public class ReadonlyGear : AbstractGear
    {

        public GearType type;

        public override void OnEquip()
        {
            
        }

        public override void OnUnequip()
        {
            
        }

        public override GearType GetGearType()
        {
            return this.type;
        }
    }
}
