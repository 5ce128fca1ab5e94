/*
 * Base for gears that fire. A subclass supplies OnShot and may refuse through canShoot, and this
 * class turns a press in input slot 1 (second finger or right mouse button) into a shot that costs
 * one from the player's shot count. Input is accepted while equipped and while the level is
 * RUNNING. It is dropped on pause, death, events, running forward, reviving, unequip and destroy.
 */
using Assets.Scripts.Environment.Map;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.HUD;
using Assets.Scripts.PlayerPkg.Gears;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg
{

	public abstract class WeaponGear : AbstractGear, ILevelStateListener, IInputListener
    {
		protected abstract void OnShot ();

        #region ILevelStateListener implementation

        /// <summary>
        /// States not listed leave input acceptance as it was.
        /// </summary>
        public virtual void OnLevelStateChange(LevelState oldState, LevelState newState)
        {
            switch (newState)
            {

                case LevelState.SHOWING_EVENT:
                case LevelState.PAUSED:
                case LevelState.DEAD:
                case LevelState.RUNNING_FORWARD:
                case LevelState.REVIVING:
                    SetAcceptInputs(false);
                    break;
                case LevelState.RUNNING:
                    SetAcceptInputs(true);
                    break;

            }
        }

		#endregion

		#region AbstractGear implementation

		public override void OnEquip ()
		{
			this.SetAcceptInputs (true);
			LevelManager.Instance.AddStateListener (this);
			// The shots HUD is switched on only when an object tagged HUD exists.
			GameObject HudObject = GameObject.FindGameObjectWithTag("HUD");
			if (HudObject != null) {
				HudObject.GetComponent<ShotsHUD>().SetActiveHud(true);
			}

		}

        public override void OnUnequip()
        {
            SetAcceptInputs(false);
            LevelManager.Instance.RemoveStateListener(this);
        }

        void OnDestroy ()
		{
			LevelManager.Instance.RemoveStateListener (this);
			// A weapon destroyed while equipped stops taking touches too.
			SetAcceptInputs (false);
		}

        public override GearType GetGearType ()
		{
			return GearType.WEAPON;
		}

        #endregion

        #region IInputListener implementation

        public void TouchDown (Vector2 pos)
		{
            // With no shots left, a message is queued. With shots but canShoot false, nothing
            // happens and no shot is spent. OnShot runs before the count drops.
            if (Player.Instance.Shots.Quantity.GetValue() > 0 ) {
                if (this.canShoot())
                {
                    this.OnShot();
                    Player.Instance.Shots.Quantity -= 1;
                }
            } else {
                MessageCollector.Instance.AddMessage("L0054");
            }
        }

		protected virtual bool canShoot ()
		{
			return true;
		}

		public void TouchUp (Vector2 pos)
		{
		}

		public void TouchMoved (Vector2 initialPos, Vector2 newPos)
		{
		}

		public void TouchCanceled ()
		{
		}

        #endregion

        /// <summary>
        /// Enabling twice adds nothing more, since InputController ignores duplicate finger
        /// listeners, and removing an absent listener does nothing.
        /// </summary>
        private void SetAcceptInputs (bool accept)
		{
			if (accept) {
				InputController.Instance.AddListener (this, 1);
			} else {
				InputController.Instance.RemoveListener (this, 1);
			}
		}
	}
}
