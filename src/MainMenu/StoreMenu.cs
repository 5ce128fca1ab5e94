/*
 * A single store screen, reused for gear and crystal offers, that loads its item list through the
 * matching handler and remembers which menu to reopen on close. The first instance to wake becomes
 * the shared Instance, and later ones destroy their GameObject. Open sets the gear type on the
 * gear handler before loading, while OpenCrystal uses the crystal handler.
 */
using Assets.Scripts.PlayerPkg.Gears;
using UnityEngine;

namespace Assets.Scripts.MainMenu
{
    class StoreMenu : MenuForm
    {
        public StoreItemList ItemList;
        public GearStoreItemListHandler GearStoreHandler;
        public CrystalDatapointStoreItemListHandler CrystalStoreHandler;

        public static StoreMenu Instance;

        private MenuForm backToForm;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// With a null backToForm, as passed by the player-select task, closing only hides this
        /// menu.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (backToForm != null)
            {
                backToForm.Open();
            }
        }

        public void Open(GearType gearType, MenuForm backToForm)
        {
            base.Open();
            // MenuName becomes "store_" followed by the gear type's name.
            MenuName = "store_" + gearType;
            // The gear type is set before LoadItems, which asks this handler for its items.
            GearStoreHandler.GearType = gearType;
            ItemList.LoadItems(GearStoreHandler);
            this.backToForm = backToForm;
        }

        public void OpenCrystal(MenuForm backToForm)
        {
            base.Open();
            this.backToForm = backToForm;
            ItemList.LoadItems(CrystalStoreHandler);
            MenuName = "store_crystal";
        }
    }
}
