using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.HUD
{
	/// <summary>
	/// This class handles the Shot Hud.
	/// </summary>
	public class ShotsHUD : MonoBehaviour, IPlayerSessionStatListener
	{
		public Color BarActivedColor;
		public Color BarDesactivedColor;
		public CanvasGroup HudCanvasGroup;

		/// <summary>
		/// Bars to be show.
		/// </summary>
		public Image[] PulsesBar;

		/// <summary>
		/// While false, updates are ignored and every bar stays inactive.
		/// </summary>
		private bool isActive;

		//Initialize Function
		void Awake()
		{
			// Runs in Awake, so the HUD starts dimmed and empty before any notification arrives.
			SetActiveHud(false);
		}

		void Start()
		{
			Player.Instance.Shots.AddListener(this);
		}

		void OnDestroy()
		{
			Player.Instance.Shots.RemoveListener(this);
		}

		public void SetActiveHud(bool active)
		{
			isActive = active;
			if (!active)
			{
				UpdateBars(0);
				// Dimmed to half alpha while inactive.
				HudCanvasGroup.alpha = 0.5f;
			}
			else
			{
				UpdateBars(Player.Instance.Shots.Quantity.GetValue());
				HudCanvasGroup.alpha = 1f;
			}
		}

		/// <summary>
		/// This method is called when there's a Stat update.
		/// </summary>
		/// <param name="stat">
		/// The Stat to be updated.
		/// </param>
		public void Notify(IPlayerSessionStat stat)
		{
			if (isActive)
			{
				UpdateBars((stat as PlayerSessionShots).Quantity.GetValue());
			}
		}

		/// <summary>
		/// This method updates the amount of bars shown.
		/// </summary>
		/// <param name="pulses">
		/// The amount of bars to be shown.
		/// </param>
		public void UpdateBars(sbyte pulses)
		{
			// Colors bar i as active when pulses > i; for example, 3 pulses light bars 0 to 2.
			// Counts beyond the array length are clipped.
			for (byte i = 0; i < PulsesBar.Length; i++)
			{
				if (pulses > i)
				{
					PulsesBar[i].color = BarActivedColor;
				}
				else {
					PulsesBar[i].color = BarDesactivedColor;
				}
			}
		}
	}
}
