/*
 * Drives an enemy ship that chases and shoots at the player once a player-tagged collider comes
 * within range, and blows up on hard impacts or bullet hits. Update runs two timers. A shot timer
 * counts only while the ship is following, and a once-a-second overlap scan decides whether
 * following continues. The weapon arrives through SetWeapon, which EnemyShipPropertySetter, a
 * required component, calls from its Awake. ExplodeShip sets a flag on its first call, so
 * overlapping hits spawn only one explosion.
 */
using System;
using UnityEngine;
using Assets.Scripts.Utils;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.FX;

namespace Assets.Scripts.Environment.Enemies.EnemyShip {
    [RequireComponent(typeof(EnemyShipPropertySetter))]
    public class EnemyShip : MovimentableObject {

        private const float DELAY_TO_SHOOT = 1f;
        /// <summary>
        /// MoveToPlayer scales this by Time.deltaTime. At 60 frames a second the steering force is
        /// about 75000 × 0.0167 ≈ 1250 per unit of direction difference.
        /// </summary>
        private const float VELOCITY = 75000;

        private const float MIN_DISTANCE_FROM_PLAYER = 6;

        private const Int32 IMPACT_FORCE_TO_EXPLODE = 15;

        /// <summary>
        /// Radius of the overlap scan that turns following on. FOLLOW_CHECK_TIME sets how often, in
        /// seconds, that scan runs.
        /// </summary>
        private const float FOLLOW_RADIUS = 18;
        private const float FOLLOW_CHECK_TIME = 1;

        private const float EXPLODE_RADIUS = 10;
        private const float EXPLODE_FORCE = 1000;

        public Transform bulletPrefab;

        public ParticleSystem particleSystem;

        private float timeToShoot;

        private EnemyShipWeapon enemyShipWeapon;

        private bool follow = false;

        private float timeToCheckFollow = FOLLOW_CHECK_TIME;

        private bool exploded = false;

        void Start() {
            timeToShoot = DELAY_TO_SHOOT;
        }

        void Update() {
            if (follow) {
                //Timer de bala
                timeToShoot -= Time.deltaTime;
                // When the timer runs out the ship fires and the timer restarts at DELAY_TO_SHOOT,
                // so it shoots about once a second while following. The first shot comes after a
                // full second of following.
                if (timeToShoot < 0) {
                    enemyShipWeapon.Shoot(this.transform, Player.Instance.transform);
                    timeToShoot = DELAY_TO_SHOOT;
                }

                //Persegue o player
                Vector2 direction = Player.Instance.transform.position - this.transform.position;

                FaceToPlayer(direction);

                MoveToPlayer(direction);
            }

            timeToCheckFollow -= Time.deltaTime;
            if (timeToCheckFollow < 0) {
                timeToCheckFollow = FOLLOW_CHECK_TIME;

                // Following is cleared before each scan, so the ship stops chasing within a second
                // of the player leaving the radius.
                follow = false;

                Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position, FOLLOW_RADIUS);
                for (int i = 0; i < colliders.Length; i++) {
                    // One player-tagged collider inside the circle is enough, so the loop stops at
                    // the first match.
                    if (colliders[i].tag.Equals("MainPlayer")) {
                        follow = true;
                        break;
                    }
                }
            }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // Only impacts with a relative speed above 15 destroy the ship. Gentler bumps are
            // ignored.
            if (collision.relativeVelocity.magnitude > IMPACT_FORCE_TO_EXPLODE) {
                ExplodeShip();
            }
        }

        void OnTriggerEnter2D(Collider2D other) {
            switch (other.tag) {
                case "Bullet":
                    ExplodeShip();
                    break;
            }
        }

        void OnTriggerExit2D(Collider2D other) {
            if (other.tag.Equals("MainCamera")) {
                // On leaving the camera trigger the ship is destroyed outright, not returned to a
                // pool.
                Destroy(this.gameObject);
            }
        }

        private void FaceToPlayer(Vector2 direction) {
            Quaternion newRotation = AngleUtils.GetAngleToFace(direction);

            // Random.Range with int arguments excludes the maximum, so the turn-rate factor is 1
            // to 4 and is drawn again every frame.
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, newRotation, Time.deltaTime * UnityEngine.Random.Range(1, 5));
        }

        private void MoveToPlayer(Vector2 direction) {
            Rigidbody2D rb2d = this.GetComponent<Rigidbody2D>();

            // Farther than 6 units, the push is the gap between the wanted heading and the current
            // one. When the ship already moves straight at the player that gap is zero, so no
            // force is added. Closer in, the velocity eases toward zero instead.
            if (direction.magnitude > MIN_DISTANCE_FROM_PLAYER) {
                this.AddForce((direction.normalized - rb2d.velocity.normalized)
                                * (Time.deltaTime * VELOCITY));
            } else {
                rb2d.velocity = Vector2.Lerp(rb2d.velocity, Vector2.zero, Time.deltaTime);
            }
        }

        public void SetWeapon(EnemyShipWeapon weapon) {
            if (enemyShipWeapon != null) {
                // Destroy is given the component, so only the old EnemyShipWeapon script is
                // removed. Its GameObject stays.
                Destroy(enemyShipWeapon);
            }
            enemyShipWeapon = weapon;
            // Equip gives the weapon the ship's transform. GuidedMissileWeapon needs that before
            // its Shoot is called.
            enemyShipWeapon.Equip(this.transform);
        }

        private void ExplodeShip() {
            // A second hit before the delayed destroy does not explode the ship again.
            if (exploded) {
                return;
            }
            exploded = true;

            //instantiate explosion particle
            GameObject explosion = Instantiate(particleSystem.gameObject);
            // The clone is placed at the ship but not parented to it, so it outlives the ship.
            explosion.transform.position = this.transform.position;

            explosion.GetComponent<ParticleSystem>().Play();

            ExplosionUtils.DoExplosion(this.transform.position, EXPLODE_RADIUS, EXPLODE_FORCE);

            // The delay is one frame's delta time.
            Destroy(this.gameObject, Time.deltaTime);
        }
    }
}
