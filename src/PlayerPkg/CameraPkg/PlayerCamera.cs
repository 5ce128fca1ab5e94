/*
 * Moves an orthographic camera upward after the player, widening the view while it lags behind,
 * and can jitter it for a set time. Start sizes the view from a fixed width in units, places it
 * relative to the player and sizes a collider box to the view. Level-state changes then switch
 * following on or off, and re-place the camera when a level starts. FixedUpdate runs the follow
 * step first and then, while shakeTime is positive, overwrites the position with a random offset
 * from it.
 */
using UnityStandardAssets.ImageEffects;
using Assets.Scripts.Core;
using Assets.Scripts.Utils;
using Assets.Scripts.Environment.Map;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.CameraPkg{
	public class PlayerCamera : MonoBehaviour, ILevelStateListener {
		const byte BOUNDARY_OFFSET = 10;
		const byte CAMERA_Y_DIFF = 12;
		const float CAMERA_VELOCITY = 2f;
		const byte CAMERA_MIN_DIFF_TO_ZOOM = 5;
		const byte CAMERA_MAX_DIFF_TO_ZOOM = 15;
		const byte CAMERA_MAX_ZOMM = 3;

		public int CameraWidthInUnits = 22;
		public int UnitsPerPixel = 15;

		public Transform playerTransform;
		public Camera cameraGO;
		public Animator animator;
		private float originYPos;
		public BoxCollider2D cameraBox;
		public bool FollowPlayer = true;

		private Vector3 originalPos;
		private float shakeIntensity = 0f;
		private float shakeTime = 0;
		private Vector3 shakeDestiny;
		private bool shakeUp;

		/// <summary>
		/// Base orthographic size set by AdjustCamSize; the zoom step eases back to it.
		/// </summary>
		private float cameraSize;
		Camera camera;


		void Start () {
			camera = GetComponent<Camera> ();
			SyncCamPos (false);
			AdjustCamSize ();
			AdjustBoundary ();
			shakeDestiny = this.transform.position;
			if (LevelManager.Instance != null) {
				LevelManager.Instance.AddStateListener (this);
			}
		}

		void OnDestroy(){
			if (LevelManager.Instance != null) {
				LevelManager.Instance.RemoveStateListener (this);
			}
		}

		void FixedUpdate () {
			ProcessFollowPlayer ();
			if (shakeTime > 0) {
				shakeDestiny = this.transform.position;
				shakeDestiny.x = originalPos.x;
				float shakeOffset = shakeIntensity;
				// The sign flips every step, so offsets alternate between +intensity and
				// -intensity.
				if (shakeUp) {
					shakeOffset *= -1;
				}
				shakeUp = !shakeUp;

				if (RandomDifficultyControl.TrueOrFalse ()) {
					shakeDestiny.x += shakeOffset;
				}

				if (RandomDifficultyControl.TrueOrFalse ()) {
					shakeDestiny.y += shakeOffset;
				}
					
				this.transform.position = shakeDestiny;
				shakeTime -= Time.fixedDeltaTime;
			}
		}

		public void DeleteBlur(){
			Destroy (this.GetComponent<BlurOptimized> ());
		}

		public void OnLevelStateChange(LevelState oldState, LevelState newState){

			switch (newState) {
			case LevelState.STARTING:
				SyncCamPos (true);
				FollowPlayer = true;
				break;
			case LevelState.SHOWING_EVENT:
			case LevelState.REVIVING:
				FollowPlayer = false;
				break;
			default:
				FollowPlayer = true;
				break;
			}
		}

		private void ProcessFollowPlayer(){
			if (FollowPlayer) {
				float transformFollowingPosition = playerTransform.position.y + CAMERA_Y_DIFF;
				// Acts only when the camera is below player y + 12, so it rises toward the player
				// but never moves down.
				if (this.transform.position.y < transformFollowingPosition) {
					// The lerp factor is fixedDeltaTime*2, e.g. 0.02*2 = 0.04, which closes 4% of
					// the gap each step.
					float newCameraY = Mathf.Lerp (this.transform.position.y, playerTransform.position.y + CAMERA_Y_DIFF, Time.fixedDeltaTime * CAMERA_VELOCITY);
					this.transform.position =  new Vector2 (this.transform.position.x, newCameraY);

					float diff = transformFollowingPosition - this.transform.position.y;
					// A gap between 5 and 15 enlarges the target size by gap*3/15, e.g. gap 10
					// gives cameraSize + 2; outside that range the size eases back to cameraSize.
					if (diff > CAMERA_MIN_DIFF_TO_ZOOM && diff < CAMERA_MAX_DIFF_TO_ZOOM) {
						camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, cameraSize + (diff * CAMERA_MAX_ZOMM / CAMERA_MAX_DIFF_TO_ZOOM), Time.fixedDeltaTime * CAMERA_VELOCITY);
					} else {
						camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, cameraSize, Time.fixedDeltaTime * CAMERA_VELOCITY);
					}
						
				}
			}
		}
			
		public void ShakeCam(float intensity, float time){
			// Replaces any shake that is running rather than adding to it.
			this.shakeIntensity = intensity;
			this.shakeTime = time;
		}

		void AdjustCamSize(){
			// The size is half the view height, chosen so the visible width equals
			// CameraWidthInUnits, e.g. at 1080x1920: 22/1080*1920/2 ≈ 19.56, and
			// 2*19.56*(1080/1920) = 22.
			cameraSize = (float) CameraWidthInUnits / Screen.width * Screen.height / 2f;
			camera.orthographicSize = cameraSize;
		}
	
		void SyncCamPos(bool onFront){
			Vector3 newPos = this.transform.position;
			newPos.x = playerTransform.position.x;
			originYPos = playerTransform.position.y;

			// The centre goes 0.75 or 0.35 of the full view height above the player; 0.75 exceeds
			// half a height, so with onFront the player starts below the lower edge.
			originYPos += (camera.orthographicSize + camera.orthographicSize) * (onFront ? 0.75f : 0.35f);
				
			newPos.y = originYPos;
			this.transform.position = newPos;
			this.originalPos = this.transform.position;

		}

		void AdjustBoundary(){
			float cameraHeight = 2f * camera.orthographicSize;
			float cameraWidth = cameraHeight * camera.aspect;
			// The box covers the visible area plus 10 units in each dimension.
			cameraBox.size = new Vector2 (cameraWidth + BOUNDARY_OFFSET , cameraHeight + BOUNDARY_OFFSET);
		}
	}
}
