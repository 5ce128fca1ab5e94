using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;

namespace Assets.Scripts.GUI.HUD
{
	/// <summary>
	/// This class is an abstract that provides methods to handle with 
	/// bar stats. The views must extend this class in order to works.
	/// </summary>
	public abstract class BarHud : MonoBehaviour, IPlayerSessionStatListener
	{
		/// <summary>
		/// Bars to be show.
		/// </summary>
		public GameObject[] Bars;

		/// <summary>
		/// This method is called when there's a Stat update.
		/// </summary>
		/// <param name="stat">
		/// The Stat to be updated.
		/// </param>
		public void Notify(IPlayerSessionStat stat)
		{
			// Reads the stat's value as an sbyte count of bars.
			UpdateBars(stat.GetValue().GetValue());
		}

		/// <summary>
		/// This method updates the amount of bars shown.
		/// </summary>
		/// <param name="bars">
		/// The amount of bars to be shown.
		/// </param>
		public void UpdateBars(sbyte bars)
		{
			// Turns on the first "bars" entries and turns off the rest. A count above Bars.Length
			// throws, and a count of zero or less hides all bars.
			int i = 0;
			for (; i < bars; i++)
			{
				Bars[i].SetActive(true);
			}

			for (; i < Bars.Length; i++)
			{
				Bars[i].SetActive(false);
			}
		}
	}
}
