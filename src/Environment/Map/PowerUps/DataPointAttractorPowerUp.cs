using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.PowerUps
{
	/// <summary>
	/// For a while, an attractor on the ship pulls in the data points near it; with DOUBLE (Neodymium
	/// Magnet gear) from twice as far.
	/// </summary>
	public class DataPointAttractorPowerUp : PowerUpComponent
	{
		public enum PowerUpType
		{
			NORMAL,
			DOUBLE
		}

		private const byte ATTRACTOR_TIME = 10;

		public Transform DataPointAttractorPrefab;

		/// <summary>
		/// Static, set by the gear; its int value indexes PowerUpAnimators and FeedbackAnimators.
		/// </summary>
		public static PowerUpType Type = PowerUpType.NORMAL;

		private DataPointAttractor attractor;

		protected override void InternalOnStart() { }

		/// <summary>
		/// The attractor goes with the power-up, when its time is over or when it is destroyed earlier.
		/// </summary>
		protected override void InternalOnDestroy()
		{
			if (attractor != null)
				attractor.Desactive();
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
			attractor = Instantiate(DataPointAttractorPrefab).GetComponent<DataPointAttractor>();
			attractor.transform.SetParent(Player.Instance.transform, false);
			attractor.transform.localPosition = Vector2.zero;
			if (Type == PowerUpType.DOUBLE)
				attractor.Radius *= 2;
			PowerUpTimeLeftDisplay.Instance.ShowTimer(ATTRACTOR_TIME);
			StartCoroutine(CallbackAfter(ATTRACTOR_TIME, callback));
		}
	}
}
