/*
 * Adds the pickups the chunks place, and the data point attractor. PowerUpPrefab builds one
 * trigger prefab per power-up, with blank, named animator controllers for each variant, and
 * appends it to the list. AttractorPrefab makes a new prefab on every call, so the
 * DataPointAttractorPowerUp and the list filled by AddAttractorPrefab get separate attractors.
 */
using System.Collections.Generic;
using Assets.Scripts.Environment.Map.PowerUps;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Scenes
{
	/// <summary>The pickups that the chunk data places by name: four power-ups and the data point; and the data point attractor.</summary>
	public static partial class GameScenes
	{
		static partial void AddPickupPrefabs(List<GameObject> prefabs)
		{
			ShieldChargePowerUp shield = PowerUpPrefab<ShieldChargePowerUp>(prefabs, "ShieldChargePowerUp", "NORMAL", "INVENCIBLE", "REACTIVE");
			shield.ShieldWaitingHitPrefab = Kit.Prefab("ShieldWaitingHit", typeof(SpriteRenderer));
			shield.ShieldRegenSound = Kit.Clip("ShieldRegen");

			PowerUpPrefab<PropellantChargePowerUp>(prefabs, "PropellantChargePowerUp", "NORMAL", "OVERLOAD", "EXTRA_UNIQUE_CHARGE");
			PowerUpPrefab<DataPointMultiplierPowerUp>(prefabs, "DataPointMultiplierPowerUp", "NORMAL", "DOUBLE");
			PowerUpPrefab<DataPointAttractorPowerUp>(prefabs, "DataPointAttractorPowerUp", "NORMAL", "DOUBLE").DataPointAttractorPrefab = AttractorPrefab().transform;

			// The data point is a trigger worth 10 and goes into the list last, after the four
			// power-ups.
			GameObject dataPoint = Kit.Prefab("DataPoint", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(DataPoint));
			dataPoint.tag = TagsNames.DATA_POINT;
			dataPoint.GetComponent<CircleCollider2D>().isTrigger = true;
			dataPoint.GetComponent<DataPoint>().Value = 10;
			prefabs.Add(dataPoint);
		}

		static partial void AddAttractorPrefab(List<GameObject> prefabs)
		{
			prefabs.Add(AttractorPrefab());
		}

		private static GameObject AttractorPrefab()
		{
			return Kit.Prefab("DataPointAttractor", typeof(DataPointAttractor));
		}

		/// <summary>A power-up prefab with one animator controller per variant, for the power-up and for its feedback.</summary>
		private static T PowerUpPrefab<T>(List<GameObject> prefabs, string name, params string[] variants) where T : PowerUpComponent
		{
			// The Animator is added without a controller; only the arrays below hold controllers.
			GameObject go = Kit.Prefab(name, typeof(SpriteRenderer), typeof(Animator), typeof(CircleCollider2D), typeof(T));
			go.GetComponent<CircleCollider2D>().isTrigger = true;
			T powerUp = go.GetComponent<T>();
			// Both arrays have one slot per variant in the order given, so index i matches variant
			// i. The shield has 3 slots and the data point multiplier 2.
			powerUp.PowerUpAnimators = new RuntimeAnimatorController[variants.Length];
			powerUp.FeedbackAnimators = new RuntimeAnimatorController[variants.Length];
			for (int i = 0; i < variants.Length; i++)
			{
				// These are blank controllers, named e.g. "ShieldChargePowerUp_NORMAL" and
				// "ShieldChargePowerUpFeedback_NORMAL".
				powerUp.PowerUpAnimators[i] = new RuntimeAnimatorController { name = name + "_" + variants[i] };
				powerUp.FeedbackAnimators[i] = new RuntimeAnimatorController { name = name + "Feedback_" + variants[i] };
			}
			prefabs.Add(go);
			return powerUp;
		}
	}
}
