/*
 * Builds the ship's weapon from a prefab list and attaches it. Awake equips weapon 0, and a map
 * chunk's weaponType property can later swap in another index.
 */
using System;
using Assets.Scripts.Environment.Map;
using UnityEngine;

namespace Assets.Scripts.Environment.Enemies.EnemyShip {
    [RequireComponent(typeof(EnemyShip))]
    class EnemyShipPropertySetter : PropertySetter {

        private const String WEAPON_TYPE = "weaponType";

        public Transform[] weaponsPrefabs = new Transform[0];

        void Awake() {
            GetComponent<EnemyShip>().SetWeapon(SetEnemyWeapon(0));
        }

        public override void ApplyCustomProperties(ChunkObject chunkObj) {
            // int.Parse throws on non-numeric text. A number outside the prefab list is rejected
            // by SetEnemyWeapon.
            int weaponType = int.Parse(chunkObj.GetProperty(WEAPON_TYPE));
            GetComponent<EnemyShip>().SetWeapon(SetEnemyWeapon(weaponType));
        }

        private EnemyShipWeapon SetEnemyWeapon(int type) {
            // Valid indexes are 0 to Length − 1. With the default empty array even 0 throws, so
            // Awake needs at least one prefab assigned.
            if (type >= weaponsPrefabs.Length || type < 0) {
                throw new UnityException("Tentou iniciar a arma do inimigo de número " + type + " na qual é inválida.");
            }

            Transform weaponPrefab = weaponsPrefabs[type];
            GameObject weaponObject = Instantiate(weaponPrefab).gameObject;
            EnemyShipWeapon weapon = weaponObject.GetComponent<EnemyShipWeapon>();
            // Parented to the ship so the weapon object moves with it.
            weaponObject.transform.parent = this.transform;
            if (weapon == null) {
                throw new UnityException("O prefab da arma inimiga " + type + " não possuí um EnemyShipWeapon acoplado");
            }

            return weapon;
        }
    }
}
