/*
 * Holds inspector-set data for one crystal-store offer and exposes Value and Price through
 * SafeUInt and SafeFloat wrappers. Each wrapper is built from its plain field on first read and
 * cached.
 */
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.MainMenu
{
    public class StoreCrystalItemDefinition : MonoBehaviour
    {
        public string Name;
        public string Description;
        public uint Value;
        public float Price;
        public string SoomlaID;
        public Sprite Icon;
        public StoreCrystalItemType ItemType;

        private SafeUInt safeValue;
        public SafeUInt SafeValue
        {
            get
            {
                // A wrapper that reads 0 counts as not yet built. So when Value itself is 0, a
                // fresh wrapper is created on every read.
                if (safeValue.GetValue() == 0)
                {
                    safeValue = new SafeUInt(Value);
                }
                return safeValue;
            }
            private set {}
        }

        private SafeFloat safePrice;
        public SafeFloat SafePrice
        {
            get
            {
                // Same lazy rule as SafeValue: a Price of 0 rebuilds the wrapper on each read.
                if (safePrice.GetValue() == 0)
                {
                    safePrice = new SafeFloat(Price);
                }
                return safePrice;
            }
            private set {}
        }
    }
}
