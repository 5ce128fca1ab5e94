/*
 * Shows the player's traveled distance as a whole number, polling it each frame and rewriting the
 * label only when the value changes.
 */
using Assets.Scripts.PlayerPkg;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.HUD
{
	class DistanceHUD : MonoBehaviour
	{
		public Text ValueLabel;
		public GameObject DistanceHUDGameObject;
		/// <summary>
		/// Starts at -1 so that the first polled distance normally differs and fills the label.
		/// </summary>
		private float currentValue = -1;
		private PlayerMovement playerMovement;

		// Use this for initialization.
		void Start()
		{
			playerMovement = Player.Instance.GetComponent<PlayerMovement>();
		}

		// Update is called once per frame.
		void Update()
		{
			float newValue = playerMovement.TraveledDistance.GetValue();
			if (newValue != currentValue)
			{
				currentValue = newValue;
				// The cast truncates, so 12.9 shows as 12.
				ValueLabel.text = ((int)currentValue).ToString();
			}
		}
	}
}
