/*
 * Each physics step, turns the sprite toward the current target. It fires one bullet only after
 * Shoot has armed it and the sprite is within 2 degrees of facing the target. FixAim just changes
 * the target.
 */
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using Assets.Scripts.Utils;

namespace Assets.Scripts.PlayerPkg.Gears
{
    public class AutoDefenseTurretController : MonoBehaviour
    {
        // Constants
        private const float SHOOT_FORCE = 3000f;
        private const int TURRET_ROTATION_VELOCITY = 20;
        private const byte RECOIL_FORCE = 20;
        private const float RECOIL_DISTANCE = 0.3f;

        public GameObject bulletPrefab;
        public Transform sprite;
        public Animator turretAnimator;
        public AudioClip OnShootSound;

        Transform playerTransform;
        Transform target;

        bool shoot;

        // Use this for initialization
        void Awake()
        {
            // Needs an object tagged MainPlayer to exist at Awake.
            playerTransform = GameObject.FindGameObjectWithTag("MainPlayer").transform;
        }

        void FixedUpdate()
        {
            if (target != null)
            {
                Vector2 distanceVector = target.position - transform.position;
                Quaternion rotation = AngleUtils.GetAngleToFace(distanceVector);
                // The factor is fixedDeltaTime*20, scaled by time, e.g. 0.02*20 = 0.4, covering
                // 40% of the remaining angle per step.
                sprite.rotation = Quaternion.Lerp(sprite.rotation, rotation, Time.fixedDeltaTime * TURRET_ROTATION_VELOCITY * Alronia.timeScaleNotAffected);
                
                // The shoot flag stays set until alignment, so a pending shot waits while the
                // target is null or still turning.
                if (shoot && Quaternion.Angle(sprite.rotation, rotation) < 2)
                {
                    GameObject bullet = Instantiate(bulletPrefab);
                    // Stops the new bullet from hitting the player.
                    Physics2D.IgnoreCollision(playerTransform.GetComponent<Collider2D>(), bullet.GetComponent<Collider2D>());
                    bullet.transform.position = transform.position;
                    bullet.transform.rotation = sprite.rotation;
                    // The force follows the vector measured at the start of this step, not the
                    // sprite's lerped facing.
                    bullet.GetComponent<Rigidbody2D>().AddForce(distanceVector.normalized * SHOOT_FORCE);
                    shoot = false;
                    turretAnimator.SetTrigger("Fire");
                    SoundManager.Instance.PlayAudio(OnShootSound);
                }
            }
        }

        public void Shoot(Transform target)
        {
            FixAim(target);
            shoot = true;
        }

        public void FixAim(Transform target)
        {
            this.target = target;
        }
    }
}
