/*
 * A bomb that goes off either on contact with the main player or a bullet, or after a countdown
 * when timeToExplode starts above zero. In countdown mode its collider is disabled, so only the
 * timer can set it off. Explode plays the sound and fires the animator's Explode trigger. The
 * physical blast is applied by FinalizeExplode through ExplosionUtils.
 */
using Assets.Scripts.Utils;
using UnityEngine;
using Assets.Scripts.FX;

namespace Assets.Scripts.Environment.Enemies
{
    public class Bomb : MonoBehaviour
    {
        public float explosionRadius;
        public float explosionForce;
        public float timeToExplode;

        public Animator animator;

        public AudioClip explodeSound;

        /// <summary>
        /// Set only in Start; when false, Update does nothing.
        /// </summary>
        private bool hasTimeToExplode = false;

        void Start()
        {
            if (timeToExplode > 0)
            {
                GetComponent<CircleCollider2D>().enabled = false;
                hasTimeToExplode = true;
            }
        }

        void Update()
        {
            if (hasTimeToExplode)
            {
                timeToExplode -= Time.deltaTime;
                // Feeds the remaining time to the animator each frame so the animation can follow
                // the countdown.
                animator.SetFloat("TimeToExplode", timeToExplode);
                if (timeToExplode <= 0)
                {
                    Explode();
                    // Cleared after exploding so the countdown fires Explode only once.
                    hasTimeToExplode = false;
                }
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {

            switch (other.tag)
            {
                case "MainPlayer":
                case "Bullet":
                    {
                        this.Explode();
                        break;
                    }

            }
        }

        void FinalizeExplode()
        {
            // Applies the blast at the bomb's current position with the configured radius and
            // force.
            ExplosionUtils.DoExplosion(this.transform.position, explosionRadius, explosionForce);
        }

        void Explode()
        {
            SoundManager.Instance.PlayAudio(this.explodeSound, this.transform.position);
            animator.SetTrigger("Explode");
        }
    }
}
