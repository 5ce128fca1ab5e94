/*
 * Steers a pooled homing missile toward the player until it starts drifting away, then lets it fly
 * on unguided. FixedUpdate records the closest distance reached and compares each new distance
 * with it. While tracking, it picks a left, right or straight sprite, adds a steering force and
 * plays an alert limited to once a second. Collisions, bullets and the camera trigger return the
 * missile through its IPoolableObject. OnEnable resets the tracking state so a reused missile
 * homes again.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Core;
using Assets.Scripts.Utils;
using Assets.Scripts.FX;

namespace Assets.Scripts.Environment.Enemies.EnemyShip {
    public class GuidedMissile : MovimentableObject {

        private const byte DISTANCE_TO_GET_LOST = 1;
        private const float VELOCITY_OF_CURVE = 1000f;
        private const byte MAX_CURVE_ANGLE = 45;
        private const byte EXPLODE_RADIUS = 5;
        private const float EXPLODE_FORCE = 1000f;
        public GameObject explosionPrefab;
        public SpriteRenderer missileSprite;
        public Sprite normalSprite;
        public Sprite leftSprite;
        public Sprite rightSprite;
        public AudioClip followingAlert;
        public AudioClip explodeSound;

        private GameObject player;
        private bool isLost;
        /// <summary>
        /// Closest distance to the player so far. It starts at MaxValue so the first measurement
        /// always replaces it.
        /// </summary>
        private float minMagnitude = float.MaxValue;
        private bool playAlert = true;

        void Start() {
            // The player is looked up only once. If no object is tagged at Start, the missile
            // never steers.
            player = GameObject.FindGameObjectWithTag("MainPlayer");
        }

        void OnEnable()
        {
            // Start runs only once per component, so pooled reuse depends on this reset.
            minMagnitude = float.MaxValue;
            isLost = false;
            playAlert = true;
        }

        void FixedUpdate() {
            if (!isLost && player != null) {
                Vector2 direction = player.transform.position - this.transform.position;
                float magnitude = direction.magnitude; 

                if (magnitude < minMagnitude) {
                    minMagnitude = magnitude;
                }

                // The missile keeps tracking while it is less than 1 unit farther away than its
                // closest approach. For example, closest 4 and now 5.2 gives 1.2, which is not
                // below 1, so the missile is lost.
                if (magnitude - minMagnitude < DISTANCE_TO_GET_LOST) {
                    float rightLeftDirection = AngleUtils.GetAngle(GetComponent<Rigidbody2D>().velocity.normalized, direction.normalized);

                    // The sign of the angle between velocity and the direction to the player picks
                    // the sprite: positive shows the left sprite, negative the right, and exactly
                    // zero the normal one.
                    if (rightLeftDirection > 0) {
                        missileSprite.sprite = leftSprite;
                    } else if (rightLeftDirection < 0) {
                        missileSprite.sprite = rightSprite;
                    } else {
                        missileSprite.sprite = normalSprite;
                    }

                    if (rightLeftDirection > MAX_CURVE_ANGLE) {
                        direction = Quaternion.AngleAxis(-MAX_CURVE_ANGLE, Vector3.forward) * Vector2.up;
                    } else if (rightLeftDirection < -MAX_CURVE_ANGLE) {
                        direction = Quaternion.AngleAxis(MAX_CURVE_ANGLE, Vector3.forward) * Vector2.up;
                    }

                    // The push is the difference between the wanted and current unit directions.
                    // It is largest when they oppose and zero when the missile is already on
                    // course.
                    GetComponent<Rigidbody2D>().AddForce((direction.normalized - GetComponent<Rigidbody2D>().velocity.normalized) * Time.fixedDeltaTime * VELOCITY_OF_CURVE);


                    // The coroutine clears playAlert for one second, so the alert sounds at most
                    // once a second while tracking.
                    if (playAlert) {
                        StartCoroutine(WaitAndPlayAlert());
                    }
                }
                else {
                    isLost = true;
                    missileSprite.sprite = normalSprite;
                }
            }

            // This also runs after the missile is lost, so its sprite always points along its
            // velocity.
            this.transform.rotation = AngleUtils.GetAngleToFace(GetComponent<Rigidbody2D>().velocity);
        }

        private IEnumerator WaitAndPlayAlert() {
            playAlert = false;
            SoundManager.Instance.PlayAudio(followingAlert);
            yield return new WaitForSeconds(1.0f); 
            playAlert = true;

        }

        /// <summary>
        /// Uses radius 5 and force 1000, spawns the effect, plays the sound at the missile, then
        /// returns it to its pool.
        /// </summary>
        void Explode(Vector2 pos) {
            ExplosionUtils.DoExplosion(pos, EXPLODE_RADIUS, EXPLODE_FORCE);
            GameObject myExplosion = GameObject.Instantiate(explosionPrefab);
            myExplosion.transform.position = pos;

            SoundManager.Instance.PlayAudio(this.explodeSound, transform.position);
            GetComponent<IPoolableObject>().Dispose();
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // The explosion is centred on the first contact point, not on the missile.
            Explode(collision.contacts[0].point);
        }

        void OnTriggerEnter2D(Collider2D collider)
        {

            switch (collider.gameObject.tag)
            {
                case "Bullet":
                    Explode(this.transform.position);
                    break;
            }

        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag.Equals("MainCamera"))
            {
                GetComponent<IPoolableObject>().Dispose();
            }
        }

        /// <summary>
        /// This overload does not call the base, so a gravity pulse adds no force here. It only
        /// makes the missile lose its target, and other booster tags do nothing.
        /// </summary>
        public override void AddForce(Vector2 force, string boosterTag)
        {
            switch (boosterTag)
            {
                case "gravity_pulse":
                    isLost = true;
                    missileSprite.sprite = normalSprite;
                    break;
            }
        }
    }
}
