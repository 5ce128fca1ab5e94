/*
 * Drives the player's 2D body. It keeps a constant upward velocity, turns a drag-and-release
 * gesture into a slingshot move, and every so often pulls the player back inside a horizontal band
 * and a band of screen height. Input comes through InputController callbacks in the order
 * TouchDown, TouchMoved, TouchUp. TouchUp stores the target offset in newPos, and
 * StartMoveToNextPos hands it to the current IPlayerMovementHandle. Update then calls the handle's
 * Move and SecondUpdate each frame until each reports it is done. Level state changes pause or
 * resume input, acceleration and bounds checking. Start has to run first, because it caches the
 * start position, the rotation, the handle and the screen-height limits.
 */
using UnityEngine;

using Assets.Scripts.Core;
using Assets.Scripts.Environment;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.HUD;
using Assets.Scripts.PlayerPkg.CameraPkg;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg {
	public class PlayerMovement : MovimentableObject, ILevelStateListener, IInputListener {
		private const float DISTANCE_DIFF_TOLERATED = 10f;

		public const byte MAX_FORWARD_VELOCITY = 20;

		/// <summary>
		/// Also the initial forward velocity, so a fresh instance climbs at 10 units per second
		/// once acceleration is on.
		/// </summary>
		public const byte MIN_FORWARD_VELOCITY = 10;

		/// <summary>
		/// Half-width of the allowed horizontal band, in world units. With a start x of 0 the
		/// player is kept within -10 to 10.
		/// </summary>
		private const float MAX_DISTANCE = 10f;
		private const float MAX_DISTANCE_OVERFLOW = 10f;
		/// <summary>
		/// These are fractions of the camera's pixel height. On a 1000 px tall view they give an
		/// upward limit of 900 px, a backward limit of 100 px and a start point of 200 px from the
		/// bottom.
		/// </summary>
		private const float MAX_DISTANCE_UPWARD = 0.9f;
		private const float MAX_DISTANCE_BACKWARD = 0.1f;
		private const float MAX_DISTANCE_BACKWARD_OVERFLOW = 0.1f;
		private const float START_Y_POINT = 0.2f;
		/// <summary>
		/// Seconds during which ProcessBounds skips its checks after making a correction, so the
		/// corrective move has time to run.
		/// </summary>
		private const float BOUNDS_CHECKER_DELAY = 1f;

        public PlayerCamera playerCamera;
        public SafeFloat TraveledDistance = new SafeFloat();
        public LineRenderer catapultLine;
        /// <summary>
        /// Upper limit on the aim vector's length, in the player's local units. On release, a drag
        /// of a tenth of this or less (0.5 by default) is dropped.
        /// </summary>
        public float MaxDragDistance = 5f;
        private float forwardVelocity = MIN_FORWARD_VELOCITY;

        public bool UsePropellant = true;
        public Transform teleportDestinyDemo;
        public AudioClip slideMovementSound;

        #region BoundsAttributes
        private float maxPointUpward;
        private float maxPointBackward;
        private float maxPointBackwardOverflow;
        private float startYPoint;
        private float boundsCheckerDelayLeft;
        /// <summary>
        /// The world position captured in Start. Horizontal bounds are measured from its x.
        /// MoveToStart and SetPositionToStart overwrite its y.
        /// </summary>
        private Vector2 startPlayerScreenPos;
        private Quaternion startRot;
        #endregion

        #region AttributesToSave
        /// <summary>
        /// Fixed in Start and used as the origin for TraveledDistance.
        /// </summary>
        private Vector2 startPos;
        /// <summary>
        /// Offset from the player's current position that is handed to the movement handle when a
        /// move starts.
        /// </summary>
        private Vector2 newPos;
        /// <summary>
        /// Candidate offset built while dragging. It is the opposite of the drag vector, after
        /// bounds clamping.
        /// </summary>
        private Vector2 tempNewPos;
        private bool secondUpdate;
        private bool processBoundsChecker;
        /// <summary>
        /// Zero means no aim is in progress, and ProcessMoves relies on that to skip redrawing the
        /// line.
        /// </summary>
        private Vector2 touchStartPos = Vector2.zero;
        private Vector2 lineNewPos;
        private bool touchDown;
        private bool gamePaused;
        #endregion

        #region PublicFlags
        public bool processMoves;
        public bool processAcceleration;
        public bool CheckTopBound;

        public float ForwardVelocity {
            get {
                return forwardVelocity;
            }
            set {
                forwardVelocity = value;
            }
        }
        /// <summary>
        /// Current vertical speed divided by ForwardVelocity. It reads 1 while cruising and 0.5 at
        /// 10 units per second against a forward velocity of 20.
        /// </summary>
        public float VelocityScale { get; private set; }

        public bool IsAcceptingInputs { get; private set; }
        public bool MovePlayer { get; private set; }
        #endregion

        #region PrivateFlags
        private Transform transformToMove;
        #endregion

        #region Handles

        private IPlayerMovementHandle movementHandle;
        private PlayerMovementTypes movementType;
        #endregion

        /// <summary>
        /// PAUSED and DEAD set gamePaused, which stops Update completely. The other listed
        /// non-running states only cut input, acceleration and bounds checks, so a move already
        /// under way keeps ticking. States that are not listed change nothing.
        /// </summary>
        public void OnLevelStateChange(LevelState oldState, LevelState newState) {
			switch (newState) {
			case LevelState.RUNNING:
			case LevelState.RUNNING_TUTORIAL:
				OnResume ();
				break;
			case LevelState.PAUSED:
			case LevelState.DEAD:
				OnPause (true);
				break;
			case LevelState.SHOWING_EVENT:
			case LevelState.RUNNING_FORWARD:
			case LevelState.REVIVING:
			case LevelState.STARTING:
				OnPause (false);
				break;
			}
		}

		/// <summary>
		/// The body's current velocity is left as it is; only future reapplications of forward
		/// velocity are stopped.
		/// </summary>
		public void OnPause(bool gamePaused) {
			this.gamePaused = gamePaused;
			UsePropellant = false;
			processAcceleration = false;
			processBoundsChecker = false;
            SetAcceptInputs(false);
		}

		public void OnResume() {
			gamePaused = false;
			UsePropellant = true;
            SetAcceptInputs(true);
			processAcceleration = true;
            processBoundsChecker = true;
            // Called after processAcceleration is set back to true, so the upward velocity is
            // restored immediately.
            NormalizeAcceleration();
		}

		private void Start() {
			MovePlayer = false;
			transformToMove = transform;
			SetAcceptInputs(true);

			startPlayerScreenPos = transform.position;
			tempNewPos = startPlayerScreenPos;
			startRot = transform.rotation;
            // Must come after startRot is captured, because the sliding handle receives that
            // rotation. The first call uses the field's default enum value.
            SetMovementType(movementType);

            startPos = startPlayerScreenPos;

			// Screen limits are computed once, from the pixel height the camera has at startup.
			maxPointUpward = playerCamera.GetComponent<Camera>().pixelHeight * MAX_DISTANCE_UPWARD;
			maxPointBackward = playerCamera.GetComponent<Camera>().pixelHeight * MAX_DISTANCE_BACKWARD;
			maxPointBackwardOverflow = playerCamera.GetComponent<Camera>().pixelHeight * MAX_DISTANCE_BACKWARD_OVERFLOW;
			startYPoint = playerCamera.GetComponent<Camera>().pixelHeight * START_Y_POINT;

			if (LevelManager.Instance != null) {
				LevelManager.Instance.AddStateListener(this);
			}

			// This does something only if processAcceleration was already set to true before
			// Start.
			NormalizeAcceleration();
		}

		private void OnDestroy() {
			SetAcceptInputs(false);
			if (LevelManager.Instance != null) {
				LevelManager.Instance.RemoveStateListener(this);
			}
		}

		private void Update() {
			if (gamePaused) {
				return;
			}

			// velocity scale calculation
			this.VelocityScale = this.GetComponent<Rigidbody2D>().velocity.y / this.ForwardVelocity;
			
			if (processMoves) {
				ProcessMoves();
			}
		}

		private void FixedUpdate() {
			// Recomputed every physics step from the vertical distance since startPos.
			TraveledDistance = new SafeFloat(transform.position.y - startPos.y);
			if (processBoundsChecker) {
				ProcessBounds ();
			}
		}

		public void NormalizeAcceleration() {
			if (processAcceleration) {
				this.GetComponent<Rigidbody2D>().velocity = Vector2.up * ForwardVelocity;
			}
		}

		private void ProcessMoves() {
			// Redraws the aim line every frame so it follows the player while the player keeps
			// moving.
			if (touchStartPos != Vector2.zero) {
				#region AttLine
				catapultLine.SetPosition(0, new Vector3(transform.position.x, transform.position.y, 1f));
				catapultLine.SetPosition(1, new Vector3((transform.position + (Vector3)lineNewPos).x, (transform.position + (Vector3)lineNewPos).y, 1f));
				#endregion
			}

			if (MovePlayer) {
				// Move returns true when the move has finished, so MovePlayer stays set until
				// then.
				MovePlayer = !movementHandle.Move();
			}

			if (secondUpdate)
				secondUpdate = !movementHandle.SecondUpdate();
		}

		private void ProcessBounds() {
			// After a correction the checks pause while the timer counts down by fixed steps. At a
			// 0.02 s step that is 50 steps.
			if (boundsCheckerDelayLeft <= 0f) {
				Vector2 offset = Vector2.zero;
				bool hasMoved = false;

				// if player is on the left of the lower bound (left position) set offset values
				// to make the player return to the lower bound
				if (transformToMove.position.x < startPlayerScreenPos.x - MAX_DISTANCE) {
					// Start x 0 and player at -13 gives offset.x = -10 - (-13) = 3, which brings
					// the player back to the left edge.
					offset.x = (startPlayerScreenPos.x - MAX_DISTANCE) - transformToMove.position.x;
					hasMoved = true;
				}
				// if player is on the right of the upper bound (right position) set offset values
				// to make the player return to the upper bound
				else if (transformToMove.position.x > startPlayerScreenPos.x + MAX_DISTANCE) {
					offset.x = (startPlayerScreenPos.x + MAX_DISTANCE) - transformToMove.position.x;
					hasMoved = true;
				}

				// Vertical limits are tested in screen pixels, so they follow the camera. The
				// clamped screen point is then converted back to world space to get the offset.
				Vector2 poscam = playerCamera.cameraGO.WorldToScreenPoint(transformToMove.position);

				if (poscam.y < maxPointBackwardOverflow) {
					poscam.y = maxPointBackwardOverflow;
					Vector2 posworld = playerCamera.cameraGO.ScreenToWorldPoint(poscam);
					offset.y = posworld.y - transformToMove.position.y;
					hasMoved = true;
				}
				if (CheckTopBound && poscam.y > maxPointUpward) {
					poscam.y = maxPointUpward;
					Vector2 posworld = playerCamera.cameraGO.ScreenToWorldPoint(poscam);
					offset.y = posworld.y - transformToMove.position.y;
					hasMoved = true;
				}

				if (hasMoved) {
					// Any running move is cancelled first, so the corrective move replaces it.
					// MoveToPos starts it without propellant.
					CancelMoves();
					MoveToPos(offset);
					boundsCheckerDelayLeft = BOUNDS_CHECKER_DELAY;
				}
			} else {
				boundsCheckerDelayLeft -= Time.fixedDeltaTime;
			}
		}

		#region InputOptions
		public void TouchDown(Vector2 pos) {
			// If the handle refuses, touchDown stays false, and the following TouchMoved and
			// TouchUp calls are ignored.
			if (this.movementHandle.CanMove()) {
				this.touchDown = true;
				// The touch start is stored in the player's local space, so the drag vector stays
				// relative to the player even while the player moves.
				touchStartPos = transform.InverseTransformPoint (Camera.main.ScreenToWorldPoint (pos));
				lineNewPos = Vector2.zero;
				tempNewPos = Vector2.zero;
				catapultLine.enabled = true;
				catapultLine.SetPosition (0, Vector3.zero);
				catapultLine.SetPosition (1, Vector3.zero);
			}
		}

		public void TouchUp(Vector2 pos) {
			if (!touchDown) {
				return;
			}

			touchDown = false;

			catapultLine.enabled = false;

			// With MaxDragDistance at 5, a release only launches when the clamped target offset is
			// longer than 0.5.
			if (tempNewPos.magnitude > MaxDragDistance * 0.1f) {
				newPos = tempNewPos;
			} else {
				return;
			}

			// Propellant is requested only while UsePropellant is true. OnPause clears that flag
			// and OnResume sets it again.
			StartMoveToNextPos (UsePropellant);
		}

		public void TouchMoved(Vector2 initialPos, Vector2 newPos) {
			if (!touchDown) {
				return;
			}

			lineNewPos = Camera.main.ScreenToWorldPoint(newPos);
			// This is the drag vector from the touch start, in local space.
			lineNewPos = (Vector2)transform.InverseTransformPoint(lineNewPos) - touchStartPos;
			float max = MaxDragDistance;
			float mag = Vector2.Distance(Vector2.zero, lineNewPos);
			// An overlong vector is pulled back along its own direction by the overshoot. A length
			// of 8 against a limit of 5 loses 3 and ends at length 5.
			if(mag > max) {
				Vector2 drag = Vector2.zero - lineNewPos;
				drag = drag.normalized;
				drag *= (mag - max);
				lineNewPos += drag;
			}

			catapultLine.SetPosition(1, new Vector3((transform.position + (Vector3)lineNewPos).x, (transform.position + (Vector3)lineNewPos).y, 1f));

			// Works like a slingshot: the player is sent in the direction opposite to the drag.
			tempNewPos = -lineNewPos;

			// The handle is notified with the offset after it has been clamped to the bounds.
			AdjustBoundsOfPos(ref tempNewPos);
            movementHandle.OnDragMove(tempNewPos);
        }

		public void TouchCanceled() {
			touchDown = false;
			catapultLine.enabled = false;
		}

		#endregion

		private void StartMoveToNextPos(bool usePropellant) {
            // Propellant is asked for only when a Player instance exists. On refusal the aim is
            // cleared and a message key is queued for display.
            if (!movementHandle.OnStartMove(transformToMove, newPos, Player.Instance != null && usePropellant)) {
                this.CleanTouch();
                MessageCollector.Instance.AddMessage("L0053");
                return;
            }

            this.MovePlayer = true;
            this.secondUpdate = true;
            // Physics velocities are zeroed before NormalizeAcceleration, which puts the upward
            // velocity back only while acceleration is on.
            transform.GetComponent<Rigidbody2D>().angularVelocity = 0f;
            transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            this.NormalizeAcceleration();
            this.CleanTouch();
        }

        private void CleanTouch() {
            touchStartPos = Vector2.zero;
            catapultLine.enabled = false;
        }

        private void AdjustBoundsOfPos(ref Vector2 pos) {
            // The world point the player would reach. Each axis is clamped independently by
            // rewriting that component of pos.
            Vector2 testPos = pos + (Vector2)transformToMove.position;

            // Same MAX_DISTANCE horizontal limit as in ProcessBounds, but here it clamps
            // the drag target before the move starts.
            if (testPos.x < startPlayerScreenPos.x - MAX_DISTANCE) {
                pos.x = (startPlayerScreenPos.x - MAX_DISTANCE) - transformToMove.position.x;
            } else if (testPos.x > startPlayerScreenPos.x + MAX_DISTANCE) {
                pos.x = (startPlayerScreenPos.x + MAX_DISTANCE) - transformToMove.position.x;
            }

            Vector2 poscam = playerCamera.cameraGO.WorldToScreenPoint(testPos);

            // Uses the non-overflow backward limit. Its constant currently has the same value as
            // the overflow limit in ProcessBounds.
            if (poscam.y < maxPointBackward) {
                poscam.y = maxPointBackward;
                Vector2 posworld = playerCamera.cameraGO.ScreenToWorldPoint(poscam);
                pos.y = posworld.y - transformToMove.position.y;
            }

            if (CheckTopBound && poscam.y > maxPointUpward) {
                poscam.y = maxPointUpward;
                Vector2 posworld = playerCamera.cameraGO.ScreenToWorldPoint(poscam);
                pos.y = posworld.y - transformToMove.position.y;
            }
        }

        private float GetStartPosY() {
            // A screen point at the START_Y_POINT fraction of the height, converted to world y for
            // the current camera view.
            Vector2 pos = new Vector2(0f, startYPoint);
            Vector2 world = playerCamera.cameraGO.ScreenToWorldPoint(pos);
            return world.y;
        }

        public void MoveToPos(Vector2 pos) {
            newPos = pos;
            StartMoveToNextPos(false);
        }

        public void MoveToStart() {
            // Updates the stored start y to match the current camera view, while the x that the
            // bounds depend on stays the same.
            startPlayerScreenPos.y = GetStartPosY();
            MoveToPos(startPlayerScreenPos - (Vector2) transformToMove.position);
        }

        public void CancelMoves() {
            MovePlayer = false;
            // The handle is null until Start has called SetMovementType.
            if (movementHandle != null)
                movementHandle.CancelMove();
        }

        public void SetAcceptInputs(bool accept) {
            IsAcceptingInputs = accept;
            if (accept) {
                InputController.Instance.AddListener(this, 0);
            } else {
                InputController.Instance.RemoveListener(this, 0);
            }
        }

        public override void AddForce(Vector2 force, bool cancelMoves) {
            base.AddForce(force, cancelMoves);

            if (cancelMoves) {
                CancelMoves();
            }
        }

        /// <summary>
        /// Restores the transform and rotation captured in Start and turns moves and acceleration
        /// back on. It does not set velocity itself.
        /// </summary>
        public void ResetPlayerPos() {
            transform.position = startPlayerScreenPos;
            transform.rotation = startRot;
            tempNewPos = startPlayerScreenPos;
            newPos = startPlayerScreenPos;
            processAcceleration = true;
            processMoves = true;
        }

        //movement type
        public void SetMovementType(PlayerMovementTypes movementType) {
            // The current move is cancelled, and secondUpdate cleared, before the old handle's
            // OnDestroy runs, so nothing ticks a handle during the swap.
            this.CancelMoves();
            secondUpdate = false;
            if (movementHandle != null)
                movementHandle.OnDestroy();
            switch (movementType) {
                case PlayerMovementTypes.SLIDING:
                    movementHandle = new DefaultMovementHandle(this, startRot, slideMovementSound);
                break;
                case PlayerMovementTypes.TELEPORT:
                movementHandle = new TeleportMovementHandle(teleportDestinyDemo);
                break;
            }

            this.movementType = movementType;
        }

        public PlayerMovementTypes GetMovementType() {
            return movementType;
        }

        public IPlayerMovementHandle GetMovementHandle() {
            return movementHandle;
        }

        //--helper functions
        public void SetPositionToStart() {
            startPlayerScreenPos.y = GetStartPosY();
            SetPosition(startPlayerScreenPos);
        }

        public void SetPosition(Vector2 pos) {
            // The running move is cancelled before the transform is placed, so the handle cannot
            // keep pushing the player from the old position.
            this.CancelMoves();
            transformToMove.position = pos;
        }
    }
}
