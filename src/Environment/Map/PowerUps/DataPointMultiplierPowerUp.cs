using Assets.Scripts.GUI;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.PowerUps
{
	/// <summary>
	/// For a while, collected data points are worth Multiplier times their value: twice, or four times
	/// with DOUBLE (Data Scientist gear).
	/// </summary>
	public class DataPointMultiplierPowerUp : PowerUpComponent
	{
		public enum PowerUpType
		{
			NORMAL,
			DOUBLE
		}

		private const byte MULTIPLIER_TIME = 10;
		private const uint NORMAL_MULTIPLIER = 2;

		/// <summary>
		/// Static, set by the gear; its int value indexes PowerUpAnimators and FeedbackAnimators.
		/// </summary>
		public static PowerUpType Type = PowerUpType.NORMAL;

		/// <summary>
		/// What a collected data point's value is multiplied by; 1 while no multiplier is active.
		/// </summary>
		public static uint Multiplier = 1;

		private static DataPointMultiplierPowerUp last;

		protected override void InternalOnStart() { }

		/// <summary>
		/// The multiplier ends with the last power-up taken, when its time is over or when it is destroyed earlier.
		/// </summary>
		protected override void InternalOnDestroy()
		{
			if (last == this)
				Multiplier = 1;
		}

		public override RuntimeAnimatorController GetPowerUpAnimator()
		{
			return PowerUpAnimators[(int)Type];
		}

		public override RuntimeAnimatorController GetPowerUpFeedbackAnimator()
		{
			return FeedbackAnimators[(int)Type];
		}

		public override void OnPlayerGetPowerUp(OnFinishPowerUpInteraction callback)
		{
			Multiplier = Type == PowerUpType.DOUBLE ? NORMAL_MULTIPLIER * 2 : NORMAL_MULTIPLIER;
			last = this;
			PowerUpTimeLeftDisplay.Instance.ShowTimer(MULTIPLIER_TIME);
			StartCoroutine(CallbackAfter(MULTIPLIER_TIME, callback));
		}
	}
}
