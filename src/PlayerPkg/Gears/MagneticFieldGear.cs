/*
 * Deflects enemy bullets, meteors and meteor particles that enter this object's trigger collider.
 * Each one is pushed along its approach direction mirrored about an axis tilted 45 degrees, with a
 * sound and a shared animation. Entered colliders are kept in a list that FixedUpdate and
 * OnTriggerExit2D prune. The animation instance lives while that list is non-empty and is stopped
 * and dropped when it empties.
 */
using Assets.Scripts.FX;
using Assets.Scripts.Utils;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.PlayerPkg.Gears
{

	class MagneticFieldGear : AbstractGear
	{

        public AudioClip MissAudio;

		public Transform AnimationPrefab;

		/// <summary>
		/// Null while no animation runs. It is set on the first deflection and cleared when the
		/// tracked list empties, so the next hit instantiates a fresh instance.
		/// </summary>
		private MagneticFieldAnimator actualAnimator;

        /// <summary>
        /// Colliders that were deflected and may still be inside the field; entries can be
        /// destroyed objects until the next prune.
        /// </summary>
        private LinkedList<Collider2D> colliders = new LinkedList<Collider2D>();

		public override void OnEquip ()
		{
		}

		public override void OnUnequip ()
		{
		}

		public override GearType GetGearType ()
		{
			return GearType.STATS;
		}

		void OnTriggerEnter2D (Collider2D collider)
		{
            if (collider.tag.Equals("Enemy_Bullet") || collider.tag.Equals("Meteor") || collider.tag.Equals("Meteor_Particle"))
            {
                // Vector from the projectile to the player, not to this gear; it is both the
                // source of the angle and the vector that gets reflected.
                Vector2 playerBulletDirection = Player.Instance.transform.position - collider.transform.position;

                float angle = AngleUtils.GetAngle(playerBulletDirection, Vector2.up);

                int angleOffset;
                // The offset sign depends on the angle's sign and on which side of the gear the
                // projectile is. For example, angle 30 with the projectile above gives 30 − 45 =
                // −15 before AngleTo360.
                if (angle >= 0 && collider.transform.position.y > transform.position.y || angle <= 0 && collider.transform.position.y < transform.position.y)
                {
                    angleOffset = -45;
                }
                else
                {
                    angleOffset = 45;
                }

                angle = angle + angleOffset;

                Vector2 mirrorAxis = Quaternion.AngleAxis(AngleUtils.AngleTo360(angle), Vector3.forward) * Vector3.up;

                Vector2 reflectedDirection = Vector3.Reflect(playerBulletDirection, mirrorAxis);
                // Multiplying by mass gives light and heavy projectiles the same acceleration,
                // since the force is divided by mass. Every tagged projectile needs a Rigidbody2D
                // here.
                collider.GetComponent<Rigidbody2D>().AddForce(reflectedDirection * 50 * collider.GetComponent<Rigidbody2D>().mass);
                SoundManager.Instance.PlayAudio(this.MissAudio);

                if (actualAnimator == null)
                {
                    Transform animationInstance = Instantiate(AnimationPrefab);
                    // Passing false keeps the prefab's local position, rotation and scale relative
                    // to this gear.
                    animationInstance.SetParent(this.transform, false);
                    animationInstance.gameObject.SetActive(true);
                    this.actualAnimator = animationInstance.GetComponent<MagneticFieldAnimator>();
                }
                this.colliders.AddLast(collider);
            }
		}

        void OnTriggerExit2D (Collider2D collider)
		{
			if (collider.tag.Equals ("Enemy_Bullet") || collider.tag.Equals ("Meteor") || collider.tag.Equals ("Meteor_Particle")) {
				this.colliders.Remove (collider);
				this.UpdateListOfColliders ();
			}
		}

		void FixedUpdate ()
		{
			this.UpdateListOfColliders ();
		}

		private void UpdateListOfColliders ()
		{
			LinkedList<Collider2D> removeList = null;
			foreach (Collider2D collider in this.colliders) {
				// Unity's == reports destroyed colliders as null, so projectiles destroyed inside
				// the field are dropped here as well. The gear's own object must carry a
				// Collider2D.
				if (collider == null || !this.GetComponent<Collider2D> ().IsTouching (collider)) {
					if (removeList == null) {
						removeList = new LinkedList<Collider2D> ();
					}
					removeList.AddLast (collider);
				}
			}
			// Removal runs in a second pass because changing the linked list inside its own
			// foreach throws.
			if (removeList != null) {
				foreach (Collider2D collider in removeList) {
					this.colliders.Remove (collider);
				}
			}
			if (this.colliders.Count == 0 && this.actualAnimator != null) {
				this.actualAnimator.StopAnimation ();
				this.actualAnimator = null;
			}
		}

	}

}
