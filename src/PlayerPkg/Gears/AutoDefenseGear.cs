/*
 * Drives a turret on two timers scaled by Alronia.timeScaleNotAffected. Every 0.4 seconds it picks
 * the nearest collider tagged Meteor within radius 10 and within 45 degrees of its up direction,
 * and hands it to the turret as the aim target. Every 1.5 seconds it asks the turret to shoot that
 * target. OnEquip primes both timers, so the first scan waits 0.4 seconds and the first shot 1.5
 * seconds.
 */
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Utils;

namespace Assets.Scripts.PlayerPkg.Gears{
    [RequireComponent(typeof(AutoDefenseTurretController))]
	internal class AutoDefenseGear : AbstractGear {
        //Constants
        private const float TIME_TO_SHOOT = 1.5f;
        private const float TIME_TO_UPDATE_TARGET = 0.4f;
        private const float RADIUS_TO_SHOOT = 10f;
        private const byte MAX_ANGLE = 45;

        float timeToShoot;
        float timeToUpdateTarget;

        AutoDefenseTurretController turretController;
		Transform actualTarget;

		// Use this for initialization
		void Awake () {
            turretController = GetComponent<AutoDefenseTurretController>();
		}
		
		void FixedUpdate () {
            if (timeToUpdateTarget <= 0)
            {
                Transform newTarget = null;
                Collider2D[] collider2Ds = Physics2D.OverlapCircleAll(transform.position, RADIUS_TO_SHOOT);
                // Starting at float.MaxValue lets the first qualifying meteor win.
                float targetDistanceLowerThanNow = float.MaxValue;
                for (int i = 0; i < collider2Ds.Length; i++)
                {
                    if (collider2Ds[i].tag.Equals("Meteor"))
                    {
                        Vector2 distanceVector2 = collider2Ds[i].transform.position - transform.position;
                        float angle = Mathf.Abs(AngleUtils.GetAngle(transform.up, distanceVector2));
                        // Nearest among those inside the cone, e.g. a meteor at 30 degrees and
                        // distance 6 beats one at 10 degrees and distance 8; one at 50 degrees is
                        // ignored.
                        if (angle < MAX_ANGLE && distanceVector2.magnitude < targetDistanceLowerThanNow)
                        {
                            targetDistanceLowerThanNow = distanceVector2.magnitude;
                            newTarget = collider2Ds[i].gameObject.transform;
                        }
                    }
                }
                // Null when nothing qualifies, which clears the turret's aim.
                turretController.FixAim(newTarget);
                actualTarget = newTarget;
                timeToUpdateTarget = TIME_TO_UPDATE_TARGET;
            }
            else
            {
                timeToUpdateTarget -= Time.fixedDeltaTime * Alronia.timeScaleNotAffected;
            }

            // The shot timer is reset only after a shot, so while there is no target it stays at
            // or below zero and fires on the first step a target appears.
            if (timeToShoot <= 0)
            {
                if (actualTarget != null) {
                    turretController.Shoot(actualTarget);
                    timeToShoot = TIME_TO_SHOOT;
                }
            }
            else {
                timeToShoot -= Time.fixedDeltaTime * Alronia.timeScaleNotAffected;
            }
		}

		public override void OnEquip ()	{
            timeToShoot = TIME_TO_SHOOT;
            timeToUpdateTarget = TIME_TO_UPDATE_TARGET;
        }

		public override void OnUnequip () {
		}

		public override GearType GetGearType ()	{
			return GearType.STATS;
		}


	}
}
