using System.Collections;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.PowerUps
{
	/// <summary>
	/// A power-up lying in the map. When the ship touches it, it follows the ship showing its feedback
	/// animation, hands itself to OnPlayerGetPowerUp and removes itself when the power-up calls back.
	/// </summary>
	public abstract class PowerUpComponent : MonoBehaviour, IPowerUp
	{
		/// <summary>
		/// Animator controllers of the power-up and of its feedback, one per variant in the order of the
		/// subclass's PowerUpType.
		/// </summary>
		public RuntimeAnimatorController[] PowerUpAnimators;
		public RuntimeAnimatorController[] FeedbackAnimators;

		private void Start()
		{
			GetComponent<Animator>().runtimeAnimatorController = GetPowerUpAnimator();
			InternalOnStart();
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.tag != TagsNames.PLAYER && other.gameObject.tag != TagsNames.PLAYER_INVINCIBLE)
				return;

			// Taken only once; from now on it rides with the ship until its effect is done.
			GetComponent<Collider2D>().enabled = false;
			transform.SetParent(Player.Instance.transform, false);
			transform.localPosition = Vector2.zero;
			GetComponent<Animator>().runtimeAnimatorController = GetPowerUpFeedbackAnimator();
			OnPlayerGetPowerUp(() => Destroy(gameObject));
		}

		private void OnDestroy()
		{
			InternalOnDestroy();
		}

		/// <summary>
		/// Calls back after the given seconds of play, for power-ups whose effect lasts a while.
		/// </summary>
		protected IEnumerator CallbackAfter(float seconds, OnFinishPowerUpInteraction callback)
		{
			yield return new WaitForSeconds(seconds);
			callback();
		}

		public Sprite GetPowerUpImage()
		{
			return GetComponent<SpriteRenderer>().sprite;
		}

		protected abstract void InternalOnStart();

		protected abstract void InternalOnDestroy();

		public abstract RuntimeAnimatorController GetPowerUpAnimator();

		public abstract RuntimeAnimatorController GetPowerUpFeedbackAnimator();

		public abstract void OnPlayerGetPowerUp(OnFinishPowerUpInteraction callback);
	}
}
