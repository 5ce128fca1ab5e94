using Assets.Scripts.FX;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.PowerUps
{
	/// <summary>
	/// A data point lying in the map (tag DataPoint). The ship's touch adds its value, times the active
	/// multiplier, to the run's points and shows it where it was taken.
	/// </summary>
	public class DataPoint : MonoBehaviour
	{
		public uint Value = 1;
		public Color EffectColor = Color.white;

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.tag != TagsNames.PLAYER && other.gameObject.tag != TagsNames.PLAYER_INVINCIBLE)
				return;

			uint points = Value * DataPointMultiplierPowerUp.Multiplier;
			Player.Instance.DataPoints.AddDataPoints(new SafeUInt(points));
			CollectableFeedbackEffectManager.Instance.ShowEffectAt(new CollectableEffectDetails { text = "+" + points, textColor = EffectColor }, transform.position);
			Destroy(gameObject);
		}
	}
}
