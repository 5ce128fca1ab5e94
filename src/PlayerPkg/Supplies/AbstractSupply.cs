/*
 * Base for priced supplies. Inspector fields describe the item, SafePrice wraps Price lazily, and
 * subclasses apply their effect in Equip.
 */
using UnityEngine;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public abstract class AbstractSupply : MonoBehaviour
    {
        public string Name;
        public string Description;
        public uint Price;
        public Sprite Image;

        private SafeUInt safePrice;

        public SafeUInt SafePrice
        {
            get
            {
                // A default SafeUInt decodes to 0, so the first read builds it from Price.
                if(safePrice.GetValue() == 0)
                {
                    safePrice = new SafeUInt(Price);
                }

                return safePrice;
            }

            private set
            {

            }
        }


        public abstract void Equip();
    }
}
