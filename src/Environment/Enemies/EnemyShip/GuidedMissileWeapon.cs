/*
 * Fires pooled missiles from the ship toward a target at a fixed launch strength. Equip must have
 * stored the ship's transform first.
 */
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using UnityEngine;

namespace Assets.Scripts.Environment.Enemies.EnemyShip{
    class GuidedMissileWeapon : EnemyShipWeapon {

        private const float SHOOT_FORCE = 1000f;

        public Transform bulletPrefab;
        public AudioClip bulletShoot;
        private Transform enemy;

        public override void Shoot(Transform origin, Transform target) {
            Transform bullet = ObjectPool.Instance.GetObject(bulletPrefab.gameObject).transform;
            // Parented beside the ship, not under it, so the missile's motion does not follow the
            // ship's.
            bullet.parent = this.enemy.parent;
            bullet.position = origin.transform.position;

            Collider2D[] colliders = bullet.GetComponents<Collider2D>();
            // Indexes 0 and 1 need the prefab to carry at least two Collider2D components. Both
            // are set to ignore the launching ship's collider.
            Physics2D.IgnoreCollision(colliders[0], enemy.GetComponent<Collider2D>());
            Physics2D.IgnoreCollision(colliders[1], enemy.GetComponent<Collider2D>());

            Vector2 force = (Vector2) target.position - (Vector2) origin.position;
            // Normalising makes the push 1000 whatever the distance to the target.
            bullet.GetComponent<Rigidbody2D>().AddForce(force.normalized * SHOOT_FORCE);

            SoundManager.Instance.PlayAudio(this.bulletShoot, enemy.position);
        }

        public override void Equip(Transform enemyShip) {
            enemy = enemyShip;
        }
    }
}
