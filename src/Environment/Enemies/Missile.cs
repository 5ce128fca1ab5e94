/*
 * A projectile that takes its launch force through Launch and applies it on the next physics step.
 * It returns to its pool when it hits one of the listed tags or leaves the camera.
 */
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.FX;

namespace Assets.Scripts.Environment.Enemies {
    class Missile : MonoBehaviour {

        public AudioClip ColisionAudio;
        private bool launched;
        private Vector3 force = Vector3.zero;

        /// <summary>
        /// Only stores the force, and FixedUpdate applies it once. If Launch is called several
        /// times before the next step, only the last force is used.
        /// </summary>
        public void Launch(Vector3 force) {
            this.force = force;
            launched = true;
        }

        void FixedUpdate() {
            if (launched) {
                launched = false;

                GetComponent<Rigidbody2D>().AddForce(force);
            }
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            switch(collision.gameObject.tag) {
                case "DarkHole":
                case "Enemy_Bullet":
                case "EnemyShip":
                case "Meteor":
                case "MainPlayer":
                    // Every listed tag gets the collision sound and disposal. Other tags leave the
                    // missile flying.
                    SoundManager.Instance.PlayAudio(ColisionAudio, transform.position);
                    GetComponent<IPoolableObject>().Dispose();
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
    }
}
