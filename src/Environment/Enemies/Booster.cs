/*
 * Pushes player and meteor objects that enter its trigger along its own up direction with
 * BoostForce and plays a sound at its position.
 */
using System;
using Assets.Scripts.FX;
using UnityEngine;


namespace Assets.Scripts.Environment.Enemies
{
    class Booster : MonoBehaviour
    {
        public float BoostForce;
        public AudioClip BoostSound;

        /// <summary>
        /// The setter rotates by the value in degrees about the z axis, relative to the current
        /// orientation, so setting 45 twice gives 90. The getter always returns 0.
        /// </summary>
        public float Rotation
        {
            private get
            {
                return 0;
            }
            set
            {
                transform.Rotate(Vector3.forward, value);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            switch (other.tag)
            {
                case "MainPlayer":
                case "MainPlayerInvincible":
                case "Meteor":
                case "Meteor_Particle":
                    {
                        // Objects with a matching tag but no MovimentableObject are ignored.
                        MovimentableObject movimentableObject = other.gameObject.GetComponent<MovimentableObject>();
                        if (movimentableObject != null)
                        {
                            Boost(movimentableObject);
                        }
                        break;
                    }
            }
        }

        private void Boost(MovimentableObject movimentableObject)
        {
            movimentableObject.AddForce(transform.up * BoostForce);
            SoundManager.Instance.PlayAudio(BoostSound, transform.position);
        }
    }
}
