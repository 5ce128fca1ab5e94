using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.PowerUps
{
	/// <summary>
	/// Recharges every propellant. OVERLOAD (Overload Propellant gear) also makes them free to use for a
	/// while; EXTRA_UNIQUE_CHARGE (Spare Propellant gear) also adds a single-use propellant.
	/// </summary>
	public class PropellantChargePowerUp : PowerUpComponent
	{
		public enum PowerUpType
		{
			NORMAL,
			OVERLOAD,
			EXTRA_UNIQUE_CHARGE
		}

		private const byte OVERLOAD_TIME = 10;

		/// <summary>
		/// Static, set by the gears; its int value indexes PowerUpAnimators and FeedbackAnimators.
		/// </summary>
		public static PowerUpType Type = PowerUpType.NORMAL;

		protected override void InternalOnStart() { }

		protected override void InternalOnDestroy() { }

		public override RuntimeAnimatorController GetPowerUpAnimator()
		{
			return PowerUpAnimators[(int)Type];
		}

		public override RuntimeAnimatorController GetPowerUpFeedbackAnimator()
		{
			return FeedbackAnimators[(int)Type];
		}

		/// <summary>
		/// Every variant finishes at once; the overload time is counted by the propellant stat itself.
		/// </summary>
		public override void OnPlayerGetPowerUp(OnFinishPowerUpInteraction callback)
		{
			PlayerSessionPropellant propellant = Player.Instance.Propellant;
			propellant.ResetPropellant(propellant.MaxPropelant);
			switch (Type)
			{
				case PowerUpType.OVERLOAD:
					propellant.SetFreeToUse(OVERLOAD_TIME);
					PowerUpTimeLeftDisplay.Instance.ShowTimer(OVERLOAD_TIME);
					break;
				case PowerUpType.EXTRA_UNIQUE_CHARGE:
					propellant.AddUniqueChargePropellant();
					break;
			}
			callback();
		}
	}
}
