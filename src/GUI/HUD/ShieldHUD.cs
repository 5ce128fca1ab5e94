/*
 * Shows the player's shield value as text. It subscribes to the Shield stat in Start, unsubscribes
 * in OnDestroy and rewrites shieldText on each Notify.
 */
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.HUD
{
	public class ShieldHUD : MonoBehaviour, IPlayerSessionStatListener
	{
		public Text shieldText;

		// Use this for initialization
		void Start()
		{
			Player.Instance.Shield.AddListener(this);
		}

		void OnDestroy()
		{
			Player.Instance.Shield.RemoveListener(this);
		}

		public void Notify(IPlayerSessionStat stat)
		{
			// Expects the notifying stat to be a PlayerSessionShield.
			UpdateShield((stat as PlayerSessionShield).Shield.GetValue());
		}

		public void UpdateShield(sbyte shield)
		{
			shieldText.text = shield.ToString();
		}
	}
}
