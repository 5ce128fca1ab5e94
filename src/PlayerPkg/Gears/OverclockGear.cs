/*
 * A weapon gear whose shot slows the game: Time.timeScale eases down toward a fraction of its
 * value, holds, then eases back, while Alronia.timeScaleNotAffected moves the other way and the
 * propellant changes colour. Update drives a state machine SLOWING → SLOW → BACKING → NONE, each
 * phase timed by changeStateWhenOverTime. Reset restores the clocks and colour and runs on
 * unequip, destroy and SHOWING_EVENT. Only NONE allows another shot.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.FX;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears
{

	class OverclockGear : WeaponGear, ILevelStateListener
	{
		private const int SLOWING_STATE = 1;
		private const int SLOW_STATE = 2;
		private const int BACKING_STATE = 3;
		private const int NONE_STATE = 4;

		/// <summary>
		/// Phase lengths in seconds, counted down with the scaled Time.deltaTime, so they stretch
		/// while the game is slowed. timeSlowing and timeBacking also divide the per-frame steps.
		/// </summary>
		public int timeSlowing;
		public int timeBacking;
		public int timeInSlow;
		/// <summary>
		/// Factor applied to the time scale at the moment of the shot; for example, 0.5 from a
		/// timeScale of 1 gives a target of 0.5.
		/// </summary>
		public float targetValue;
		public Color propellantColor;

		private int currentState = NONE_STATE;
		private float targetTimeScale;
		private float originalScale;
		private float originalFixedDeltaTime;
		private float time;
		private float originalTimeScaleNotAffected;
		private float targetTimeScaleNotAffected;
		private PropellantControl propellantControl;
		private Color oldColor;

		protected override void OnShot ()
		{
			this.time = this.timeSlowing;
			this.currentState = SLOWING_STATE;

			this.originalScale = Time.timeScale;
			this.originalFixedDeltaTime = Time.fixedDeltaTime;
			this.targetTimeScale = Time.timeScale * this.targetValue;

			this.originalTimeScaleNotAffected = Alronia.timeScaleNotAffected;
			this.targetTimeScaleNotAffected = Alronia.timeScaleNotAffected * this.targetValue;

			// The pre-shot colour is kept so Reset can restore it. propellantControl is only
			// assigned in OnEquip, and shots arrive only through input registered there.
			this.oldColor = this.propellantControl.ActualColor;
			this.propellantControl.SetPropellantColor (propellantColor);
		}

		void Update ()
		{
			switch (currentState) {
			case SLOWING_STATE:
				if (this.changeStateWhenOverTime (SLOW_STATE)) {
					Time.timeScale = targetTimeScale;
					// fixedDeltaTime follows the scale (for example, 0.5 × 0.02 = 0.01), so
					// physics steps keep the same real-time rate while the game is slowed.
					Time.fixedDeltaTime = Time.timeScale * 0.02f;
					Alronia.timeScaleNotAffected = targetTimeScaleNotAffected + originalTimeScaleNotAffected;
					this.time = timeInSlow;
				} else {
					// Each frame removes a slice of targetTimeScale proportional to deltaTime over
					// timeSlowing. When the timer runs out, the branch above snaps to the exact
					// target instead.
					Time.timeScale -= targetTimeScale * Time.deltaTime / timeSlowing;
					Time.fixedDeltaTime = Time.timeScale * 0.02f;
					Alronia.timeScaleNotAffected += targetTimeScaleNotAffected * Time.deltaTime / timeSlowing;
				}
				break;
			case SLOW_STATE:
				// SLOW only holds the reached scale; when it expires, the backing timer is loaded.
				if (this.changeStateWhenOverTime (BACKING_STATE)) {
					this.time = timeBacking;
				}
				break;
			case BACKING_STATE:
				if (this.changeStateWhenOverTime (NONE_STATE)) {
					this.Reset();
				} else {
					// Mirror of the slowing step. Nothing snaps on the last backing frame; Reset
					// sets timeScale to 1 there.
					Time.timeScale += targetTimeScale * Time.deltaTime / timeBacking;
					Time.fixedDeltaTime = Time.timeScale * 0.02f;
					Alronia.timeScaleNotAffected -= targetTimeScaleNotAffected * Time.deltaTime / timeBacking;
				}
				break;
			}
		}

		void OnDestroy ()
		{
			Reset ();
			LevelManager.Instance.RemoveStateListener (this);

		}

        private void Reset()
        {
            // The time scale is set to 1 outright, not to the scale saved at the shot.
            Time.timeScale = 1;
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            // A zero recorded value, as before any shot, restores 1 and white instead of the saved
            // value and colour.
            if (originalTimeScaleNotAffected != 0)
            {
                Alronia.timeScaleNotAffected = originalTimeScaleNotAffected;
                this.propellantControl.SetPropellantColor(this.oldColor);
            }
            else
            {
                Alronia.timeScaleNotAffected = 1;
                // A gear never equipped has no propellant to colour.
                if (this.propellantControl != null)
                {
                    this.propellantControl.SetPropellantColor(Color.white);
                }
            }
        }

		protected override bool canShoot ()
		{
			return this.currentState == NONE_STATE;
		}

		public override void OnEquip ()
		{
			base.OnEquip ();
			this.propellantControl = Player.Instance.GetComponent<PropellantControl> ();
		}

		public override void OnUnequip ()
		{
			Reset ();
			base.OnUnequip ();
		}

		public override void OnLevelStateChange (LevelState oldState, LevelState newState)
		{
			base.OnLevelStateChange (oldState, newState);
			switch (newState) {
			case LevelState.SHOWING_EVENT:
				// An event stops the machine and restores the clocks at once. DEAD only ends the
				// state machine and leaves the time scale as it is.
				this.currentState = NONE_STATE;
				this.Reset ();
				break;
			case LevelState.DEAD:
				this.currentState = NONE_STATE;
				break;
			}
		}


		private bool changeStateWhenOverTime (int state)
		{
			// Counts down with scaled deltaTime and changes currentState as a side effect. It
			// returns true only on the frame the timer reaches zero or below.
			this.time -= Time.deltaTime;
			if (this.time <= 0) {
				currentState = state;
				return true;
			}
			return false;
		}
	}
}
