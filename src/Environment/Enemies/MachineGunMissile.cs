/*
 * Returns a machine gun missile to its pool when it collides with one of the listed tags or leaves
 * the camera. Hitting the player also plays an impact sound.
 */
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.FX;

namespace Assets.Scripts.Environment.Enemies {
    class MachineGunMissile : MonoBehaviour {

        public AudioClip ImpactSound;

        void OnCollisionEnter2D(Collision2D collision)
        {
            switch(collision.gameObject.tag)
            {
                case "DarkHole":
                case "Enemy_Bullet":
                case "EnemyShip":
                case "Meteor":
                    // Collisions with any other tag are ignored, and the missile keeps flying.
                    GetComponent<IPoolableObject>().Dispose();
                    break;
                case "MainPlayer":
                    SoundManager.Instance.PlayAudio(this.ImpactSound, this.transform.position);
                    GetComponent<IPoolableObject>().Dispose();
                    break;
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            switch(other.tag) {
                case "MainCamera":
                    GetComponent<IPoolableObject>().Dispose();
                    break;
            }
        }

    }
}
