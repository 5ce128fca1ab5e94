/*
 * Shows the player's health as text. It subscribes to the Health stat in Start, unsubscribes in
 * OnDestroy and rewrites healthText on each Notify.
 */
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.HUD
{
	public class HealthHUD : MonoBehaviour, IPlayerSessionStatListener
	{
		public Text healthText;

		// Use this for initialization
		void Start()
		{
			Player.Instance.Health.AddListener(this);
		}

		// Destructor
		void OnDestroy()
		{
			Player.Instance.Health.RemoveListener(this);
		}

		public void Notify(IPlayerSessionStat stat)
		{
			// Expects the notifying stat to be a PlayerSessionHealth.
			UpdateHealth((stat as PlayerSessionHealth).Health.GetValue());
		}

		public void UpdateHealth(sbyte health)
		{
			healthText.text = health.ToString();
		}
	}
}
