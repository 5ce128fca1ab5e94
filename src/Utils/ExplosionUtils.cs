/*
 * Pushes every non-trigger collider with a MovimentableObject inside a circle away from the
 * origin, with force falling linearly with distance. It also shakes the player camera when the
 * pushed object is tagged MainPlayer.
 */
using UnityEngine;
using Assets.Scripts.Environment;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.Utils
{
    public abstract class ExplosionUtils
    {
        protected ExplosionUtils() { }

        public static void DoExplosion(Vector2 origin, float explosionRadius, float explosionForce)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(origin, explosionRadius);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].isTrigger)
                    continue;

                MovimentableObject movimentableObject = colliders[i].GetComponent<MovimentableObject>();

                if(movimentableObject != null)
                {
                    Vector2 direction = colliders[i].transform.position - (Vector3)origin;
                    // Example: radius 10 and force 1000 at distance 4 give wearOff 0.6 and a push
                    // of 600. An object exactly at the origin gets no push, since its normalized
                    // direction is zero.
                    float wearOff = (1 - (direction.magnitude / explosionRadius));
                    Vector2 body_force_vect = direction.normalized * explosionForce * wearOff;

                    movimentableObject.AddForce(body_force_vect, true);

                    if (colliders[i].tag.Equals("MainPlayer"))
                    {
                        // A push of 600 shakes with 600 / 10000 * 0.5 = 0.03.
                        Player.Instance.playerCamera.ShakeCam((body_force_vect.magnitude / 10000) * 0.5f, 0.3f);
                    }
                }
            }
        }
    }
}
