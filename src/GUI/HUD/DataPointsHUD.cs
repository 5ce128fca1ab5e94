/*
 * Displays the session's data point count as text. It subscribes to the player's DataPoints stat
 * in Start and unsubscribes in OnDestroy, and each Notify writes the new value to
 * dataPointsValueText.
 */
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.HUD
{
	public class DataPointsHUD : MonoBehaviour, IPlayerSessionStatListener
	{
		public Text dataPointsValueText;
		public GameObject HudGameObject;

		void Start()
		{
			Player.Instance.DataPoints.AddListener(this);
		}

		void OnDestroy()
		{
			Player.Instance.DataPoints.RemoveListener(this);
		}

		public void Notify(IPlayerSessionStat stat)
		{
			UpdateDataPoints((stat as PlayerSessionDataPoints).DataPoints.GetValue());
		}

		public void UpdateDataPoints(long dataPoints)
		{
			dataPointsValueText.text = dataPoints.ToString();
		}
	}
}
