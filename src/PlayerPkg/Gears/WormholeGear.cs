/*
 * Turns the player's movement into teleporting while equipped and shows a wormhole animation at
 * each jump. OnEquip switches PlayerMovement to TELEPORT, raises its drag distance and creates an
 * inactive animator object. The teleport handle then reports its animation states to
 * OnAnimStateChange, which places and triggers that object. Update keeps the object on the player
 * for half a second after a Show, then hides it. OnUnequip restores sliding movement and the old
 * drag distance and destroys the object.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears
{

	class WormholeGear : AbstractGear, ILevelStateListener, TeleportMovementHandle.ITeleportMovementAnimListener
	{

		/// <summary>
		/// Seconds the wormhole stays visible after Show, counted with deltaTime times
		/// Alronia.timeScaleNotAffected.
		/// </summary>
		private const float SECONDS_TO_DESACTIVE = .5f;

		public int MaxDragDistance = 7;

		public Transform WormholeAnimatorPrefab;

		private Transform instantiatedAnimator;

		private Animator wormholeAnimator;

		PlayerMovement playerMovement;
		private float originalDragDistance;

		private float secondsLeft;

		void Awake ()
		{
			// Awake needs an object tagged MainPlayer with a PlayerMovement, and
			// LevelManager.Instance, to exist already.
			GameObject player = GameObject.FindGameObjectWithTag ("MainPlayer");
			playerMovement = player.GetComponent<PlayerMovement>();
			LevelManager.Instance.AddStateListener (this);
		}

		void OnDestroy ()
		{
			LevelManager.Instance.RemoveStateListener (this);
		}

		void Update ()
		{
			if (this.secondsLeft > 0) {
				this.instantiatedAnimator.transform.position = Player.Instance.transform.position;
				this.secondsLeft -= Time.deltaTime * Alronia.timeScaleNotAffected;
				if (this.secondsLeft <= 0) {
					this.instantiatedAnimator.gameObject.SetActive (false);
				}
			}
		}

		public override void OnEquip ()
		{
			// The cast on the next line expects SetMovementType(TELEPORT) to leave a
			// TeleportMovementHandle in place; any other handle type throws InvalidCastException.
			this.playerMovement.SetMovementType (PlayerMovementTypes.TELEPORT);
			((TeleportMovementHandle)this.playerMovement.GetMovementHandle ()).SetAnimListener (this);
			// The old drag distance is saved before being overwritten so OnUnequip can restore it.
			this.originalDragDistance = this.playerMovement.MaxDragDistance;
			this.playerMovement.MaxDragDistance = MaxDragDistance;

			instantiatedAnimator = Instantiate(WormholeAnimatorPrefab);
			// The object is parented to the player's parent, not the player, so the animation
			// stays where a jump began instead of travelling with the player.
			instantiatedAnimator.parent = Player.Instance.transform.parent;
			instantiatedAnimator.position = Player.Instance.transform.position;
			instantiatedAnimator.gameObject.SetActive (false);

			this.wormholeAnimator = this.instantiatedAnimator.GetComponent<Animator>();
		}

		public override void OnUnequip ()
		{
			this.playerMovement.SetMovementType (PlayerMovementTypes.SLIDING);
			this.playerMovement.MaxDragDistance = originalDragDistance;
			Destroy (instantiatedAnimator.gameObject);
		}

		public override GearType GetGearType ()
		{
			return GearType.STATS;
		}

		#region ITeleportMovementAnimListener implementation

		public void OnAnimStateChange (TeleportMovementHandle.TeleportAnimState newState)
		{
			switch (newState) {
			case TeleportMovementHandle.TeleportAnimState.SHOWING:
				this.instantiatedAnimator.position = Player.Instance.transform.position;
				// This case does not activate the object, so it is visible only if HIDDING
				// activated it earlier. Update hides it once secondsLeft reaches 0.
				this.wormholeAnimator.SetTrigger ("Show");
				this.secondsLeft = SECONDS_TO_DESACTIVE;
				break;
			case TeleportMovementHandle.TeleportAnimState.HIDDING:
				this.instantiatedAnimator.position = Player.Instance.transform.position;
				this.instantiatedAnimator.gameObject.SetActive (true);
				this.wormholeAnimator.SetTrigger ("Hide");
				break;
			case TeleportMovementHandle.TeleportAnimState.NONE:
				this.instantiatedAnimator.gameObject.SetActive (false);
				break;
			}
		}

		#endregion

		#region ILevelStateListener implementation

		public void OnLevelStateChange (LevelState oldState, LevelState newState)
		{
			switch (newState) {
			case LevelState.RUNNING:
				// The is check keeps the cast from failing when another movement handle is active.
				// The listener is set again each time the level returns to RUNNING.
				if (this.playerMovement.GetMovementHandle () is TeleportMovementHandle) {
					((TeleportMovementHandle)this.playerMovement.GetMovementHandle ()).SetAnimListener (this);
				}
				break;
			}
		}

		#endregion
	}
}
