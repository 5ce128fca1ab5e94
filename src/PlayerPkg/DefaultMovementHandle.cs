/*
 * Launches a transform by the drag offset with one physics impulse, waits for a time that grows
 * with distance, then pushes against it in per-frame slices until those pushes add up to the
 * launch force, tilting it toward its sideways motion meanwhile. OnStartMove must run first: Move
 * and SecondUpdate work on the transform and force it stores. CancelMove and OnDestroy restore the
 * rotation captured at construction.
 */
using UnityEngine;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.FX;
using Assets.Scripts.Core;

namespace Assets.Scripts.PlayerPkg
{
	internal class DefaultMovementHandle : IPlayerMovementHandle {

		public const float CONVERGENCE_ANGLE = 8f;
		public const float PATH_PERCENT_PROPELLANT_STOP = 0.7f;

		private const float TIME_TO_STOP = 0.1f;
		private const float FORCE_TO_MOVE_MAX = 5000f;
		private const float FORCE_TO_MOVE_MIN = 2000;
		private const float FORCE_TO_MOVE_DIFF = FORCE_TO_MOVE_MAX - FORCE_TO_MOVE_MIN;
		private const float BREAK_PERCENT_PER_FRAME = 2f;

		Quaternion startTransformRotation;

		Transform transformToMove;
		Vector2 convertedDestiny;
		Vector2 direction;

		AudioClip movementSound;

		PlayerMovement playerMovement;
		float timeToBreak;
		Vector2 forceApplied;
		float breakPercent;
		bool startBreaking;

		public DefaultMovementHandle(PlayerMovement playerMovement, Quaternion startTransformRotation, AudioClip movementSound){
			this.startTransformRotation = startTransformRotation;
			this.movementSound = movementSound;
			this.playerMovement = playerMovement;
		}

		public bool OnStartMove (Transform transformToMove, Vector2 destiny, bool usePropellant)
		{
			PlayerSessionPropellant.Propellant propellant = Player.Instance != null ? Player.Instance.Propellant.GetPropellant () : null;
			// With usePropellant set and no propellant available, nothing happens and false is
			// returned.
			if (propellant != null || !usePropellant) {
				// destiny is an offset from the current position, so distance is its length and
				// direction equals it.
				convertedDestiny = (Vector2) transformToMove.position + destiny;
				float distance = Vector2.Distance (transformToMove.position, convertedDestiny);

				if (usePropellant) {
					// Share of the maximum drag used, e.g. distance 3 with MaxDragDistance 6 gives
					// 50.
					float percent = distance * 100 / playerMovement.MaxDragDistance;
					Player.Instance.Propellant.UsePropellant (propellant, percent);
				}

				direction = convertedDestiny - (Vector2)transformToMove.position;

				transformToMove.GetComponent<PropellantControl> ().ActivePropellantFX (direction);
					
				this.transformToMove = transformToMove;
				// The magnitude grows linearly from 2000 at zero distance to 5000 at
				// MaxDragDistance, e.g. half the maximum gives 3500, before the time-scale factor.
				forceApplied = direction.normalized * ((distance * FORCE_TO_MOVE_DIFF / playerMovement.MaxDragDistance) + FORCE_TO_MOVE_MIN) * Alronia.timeScaleNotAffected;
				this.transformToMove.GetComponent<Rigidbody2D> ().AddForce (forceApplied);
					
				breakPercent = 0;
				// Coasting time before braking, e.g. distance 8 gives 0.8 seconds.
				timeToBreak = distance * TIME_TO_STOP;
				startBreaking = false;
					
				SoundManager.Instance.PlayAudio (movementSound);
				return true;
			}
			return false;
				

		}

		public void CancelMove ()
		{
			if (transformToMove != null) {
				transformToMove.rotation = startTransformRotation;
			}
		}

		public void OnDragMove (Vector2 newDestiny)
		{
		}

		public bool Move ()
		{
			if (timeToBreak <= 0) {
				// The reversed propellant effect starts once per launch, on the first braking
				// frame.
				if (!startBreaking) {
					transformToMove.GetComponent<PropellantControl> ().ActivePropellantFX (-direction);
					breakPercent = 0f;
					startBreaking = true;
				}
				if (breakPercent < 100) {
					// Brake share per frame is deltaTime*BREAK_PERCENT_PER_FRAME, so braking cancels
					// forceApplied over about half a second.
					float breakPercentPerFrame = Time.deltaTime * BREAK_PERCENT_PER_FRAME;
					transformToMove.GetComponent<Rigidbody2D> ().AddForce (-(forceApplied * breakPercentPerFrame));
					// At deltaTime 0.02 each call adds 4 to breakPercent, so Move returns true
					// after about 25 frames.
					breakPercent += breakPercentPerFrame * 100;
				}
			} else {
				timeToBreak -= Time.deltaTime;
			}

			return breakPercent >= 100;
		}

		public bool SecondUpdate ()
		{
			if (transformToMove != null) {
				if (transformToMove.GetComponent<Rigidbody2D> ().velocity.normalized.x != 0) {
					// The x of the normalized velocity lies in -1..1 against a fixed y of 8, so
					// the tilt never exceeds about 7 degrees from up.
					Vector2 vector = new Vector2 (transformToMove.GetComponent<Rigidbody2D> ().velocity.normalized.x, CONVERGENCE_ANGLE);
					float angleX = Vector2.Angle (Vector2.up, vector);

					Vector3 cross = Vector3.Cross (Vector2.up, vector);
					// Positive z means x is negative; mirroring the angle makes the -angleX tilt
					// lean toward the direction of motion.
					if (cross.z > 0) {
						angleX = 360 - angleX;
					}

					transformToMove.rotation = Quaternion.Lerp (transformToMove.rotation, Quaternion.Euler (0, 0, -angleX), Time.deltaTime * 40);
					// True only when the rotation exactly equals the starting one; with zero
					// sideways velocity the rotation is left unchanged and false is returned.
					return transformToMove.rotation == startTransformRotation;
				}
			}
			return false;
		}

		public void OnDestroy ()
		{
			if (transformToMove != null) {
				transformToMove.rotation = startTransformRotation;
			}
		}
			

		public bool CanMove ()
		{
			return true;
		}
	}
}
