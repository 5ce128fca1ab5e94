/*
 * Scene-persistent singleton that maps a SupplyType, by its integer value, to an entry in the
 * inspector-filled Supplies array. GetSupply returns that entry itself, while Fabricate
 * instantiates a new copy of its GameObject.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public class SupplyFactory : MonoBehaviour
    {
        public AbstractSupply[] Supplies;
        public static SupplyFactory Instance;

        private void Awake()
        {
            // The first instance becomes Instance; any later one destroys its own GameObject.
            if(Instance == null)
            {
                Instance = this;
            }

            else
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(this);
        }

        public AbstractSupply GetSupply(SupplyType supplyType)
        {
            if ((int)supplyType < Supplies.Length)
            {
                return Supplies[(int)supplyType];
            }

            // An ID at or beyond the array length throws instead of returning null.
            throw new UnityException("O supply de ID " + (int)supplyType + " não existe na lista de supplies");
        }

        public GameObject Fabricate(SupplyType supplyType)
        {
            AbstractSupply abstractSupply = GetSupply(supplyType);

            return Instantiate(abstractSupply.gameObject);
        }
    }
}
