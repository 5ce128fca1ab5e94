/*
 * Sends each game event to the Unity log: every public method turns its arguments into name=value
 * pairs joined by spaces and passes them, with the event name, to LogEvent, which writes one line.
 */
using Assets.Scripts.PlayerPkg.Gears;
using UnityEngine;

namespace Assets.Scripts.Analytics
{
	/// <summary>
	/// Game analytics: each event is written as one log line with its name and values.
	/// </summary>
	public static class AlroniaAnalytics
	{
		private static void LogEvent(string eventName, string values)
		{
			// LogGearBuy with gear id 3 writes a line such as Analytics GearBuy: type=<enum name>
			// id=3.
			Debug.Log("Analytics " + eventName + ": " + values);
		}

		public static void LogExitToMenu(int destination)
		{
			LogEvent("ExitToMenu", "destination=" + destination);
		}

		public static void LogCrystalBuy(uint crystals)
		{
			LogEvent("CrystalBuy", "crystals=" + crystals);
		}

		public static void LogEventOptionSelected(int option)
		{
			LogEvent("EventOptionSelected", "option=" + option);
		}

		public static void LogExchangeCrystal(float price)
		{
			// The float is turned to text with the current culture, so 1.5 may appear as 1,5.
			LogEvent("ExchangeCrystal", "price=" + price);
		}

		public static void LogGearBuy(GearType type, byte gearId)
		{
			LogEvent("GearBuy", "type=" + type + " id=" + gearId);
		}

		public static void LogOpenFormMenu(string menuName, float seconds)
		{
			LogEvent("OpenFormMenu", "menu=" + menuName + " seconds=" + seconds);
		}

		public static void LogActiveVibration(bool active)
		{
			// A bool prints as True or False.
			LogEvent("ActiveVibration", "active=" + active);
		}

		public static void LogGearEquipped(GearType type, string gearName)
		{
			LogEvent("GearEquipped", "type=" + type + " name=" + gearName);
		}

		public static void LogLevelEnd(uint dataPoints, uint traveledDistance)
		{
			LogEvent("LevelEnd", "dataPoints=" + dataPoints + " distance=" + traveledDistance);
		}

		public static void LogSupplyUse(string supplyType)
		{
			LogEvent("SupplyUse", "supply=" + supplyType);
		}
	}
}
