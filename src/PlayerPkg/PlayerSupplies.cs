/*
 * Builds the supplies the main player has equipped under a slot transform, then hands the
 * resulting list to the HUD.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Analytics;
using Assets.Scripts.Core;
using Assets.Scripts.GUI.HUD;
using Assets.Scripts.PlayerPkg.Supplies;

namespace Assets.Scripts.PlayerPkg {
	public class PlayerSupplies {

        private Transform supplySlot;
		private List<AbstractSupply> LoadedSupplies = new List<AbstractSupply>();

        public PlayerSupplies(Transform supplySlot) {
            this.supplySlot = supplySlot;
        }

        public void LoadSupplies() {
            // The order of these calls sets the order of the list passed to SuppliesHUD.
            LoadSupply(SupplyType.CONTINUE);
            LoadSupply(SupplyType.EXTRA_AMMO);
			LoadSupply(SupplyType.EXTRA_HEALTH);
            LoadSupply(SupplyType.EXTRA_PROPELLANT);
			LoadSupply(SupplyType.EXTRA_SHIELD);
            LoadSupply(SupplyType.INSANE_TICKET);
            // The HUD is looked up by tag on each call. It receives the whole list, even when it
            // is empty.
            GameObject.FindGameObjectWithTag("HUD").GetComponent<SuppliesHUD>().UpdateSupplies(LoadedSupplies);
        }

        private void LoadSupply(SupplyType supplyType) {
            // The enum value is used as an index into the equipped flags. Each enabled supply is
            // logged, built by the factory, placed at the slot's local origin, equipped and
            // recorded.
            if (GameManager.Instance.MainPlayerData.EquippedSupplies[(int)supplyType]) {
				AlroniaAnalytics.LogSupplyUse(supplyType.ToString());

                var supply = SupplyFactory.Instance.Fabricate(supplyType);
                supply.transform.parent = this.supplySlot;
                supply.transform.localPosition = Vector2.zero;
                var supplyComp = supply.GetComponent<AbstractSupply>();
                supplyComp.Equip();
                this.LoadedSupplies.Add(supplyComp);
            }
        }
	}
}
