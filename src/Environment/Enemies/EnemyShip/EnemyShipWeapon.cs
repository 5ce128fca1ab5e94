/*
 * Contract for ship weapons: Equip binds the weapon to its ship, and Shoot fires from origin
 * toward target.
 */
using UnityEngine;

namespace Assets.Scripts.Environment.Enemies.EnemyShip{
    public abstract class EnemyShipWeapon : MonoBehaviour {

        public abstract void Equip(Transform enemyShip);

        public abstract void Shoot(Transform origin, Transform target);

    }
}
