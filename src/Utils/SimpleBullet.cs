/*
 * Makes a projectile explode at its first contact point on any collision and then remove itself.
 * It is also removed, without exploding, when it leaves a trigger tagged as the main camera.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Script que simboliza um projetil.
    /// </summary>
    public class SimpleBullet : MonoBehaviour
    {
        public float explodeRadius, explodeForce;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            ExplosionUtils.DoExplosion(
                collision.contacts[0].point,
                explodeRadius,
                explodeForce);

            Destroy(this.gameObject, Time.deltaTime);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            // The tag check means only a trigger collider on the object tagged MainCamera removes
            // the bullet this way.
            if (other.tag.Equals(TagsNames.MAIN_CAMERA))
                Destroy(this.gameObject);
        }
    }
}
