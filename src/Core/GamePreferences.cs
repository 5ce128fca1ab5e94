/*
 * Stores user settings as named preferences with defaults, kept as strings in Unity PlayerPrefs.
 * Each value is written with ToString and read back with Convert.ChangeType; for example,
 * SetValue(true) stores "True", and GetValue turns it back into true.
 */
using System;

using UnityEngine;

namespace Assets.Scripts.Core
{
	public class GamePreferences
	{
        public static GamePreference<bool> SHOW_DOUBLETOUCH_TIP = new GamePreference<bool>("show_doubletouch_tip", true);
		public static GamePreference<bool> SHOW_SLIDE_TIP = new GamePreference<bool>("show_slide_tip", true);
        public static GamePreference<bool> SHOW_SUPPLY_BUY_TIP = new GamePreference<bool>("show_supply_buy_tip", true);
		public static GamePreference<bool> SHOW_LEVEL_START_WARNING = new GamePreference<bool>("show_level_start_warning", true);
		public static GamePreference<bool> SHOW_HANGAR_TIP = new GamePreference<bool>("show_hangar_tip", true);
		public static GamePreference<float> SOUND_VOLUME = new GamePreference<float>("sound_volume", 1f);
		public static GamePreference<float> MUSIC_VOLUME = new GamePreference<float>("music_volume", 1f);
		public static GamePreference<bool> FORCE_FEEDBACK = new GamePreference<bool>("force_feedback", true);
		public static GamePreference<bool> SHIP_MINIHUD = new GamePreference<bool>("ship_minihud", true);
		public static GamePreference<byte> LANGUAGE = new GamePreference<byte>("language", 0);
		public static GamePreference<bool> LANGUAGE_DEFINED = new GamePreference<bool>("language_defined", false);

        public static void ResetPreferences()
		{
			SHOW_DOUBLETOUCH_TIP.Reset();
            SHOW_SLIDE_TIP.Reset();
            SHOW_SUPPLY_BUY_TIP.Reset();
			SHOW_LEVEL_START_WARNING.Reset();
			SHOW_HANGAR_TIP.Reset();
			SOUND_VOLUME.Reset();
			MUSIC_VOLUME.Reset();
			// FORCE_FEEDBACK, SHIP_MINIHUD and LANGUAGE keep their stored values. Clearing
			// LANGUAGE_DEFINED makes the next GameManager Awake detect the system language again.
			LANGUAGE_DEFINED.Reset();
		}
	}
	
	public class GamePreference<T> where T : IConvertible
	{
		private string key;
		private T defaultValue;

		public GamePreference(string key, T defaultValue)
		{
			this.key = key;
			this.defaultValue = defaultValue;
		}

		public void SetValue(T value)
		{
			PlayerPrefs.SetString(key, value.ToString());
			PlayerPrefs.Save();
		}

		public T GetValue()
		{
			// When the key is absent, the default's string form is parsed instead. For example,
			// after Reset, SOUND_VOLUME returns 1f.
			return (T) Convert.ChangeType(PlayerPrefs.GetString(key, defaultValue.ToString()), typeof(T));
		}
		
		public void Reset()
		{
			PlayerPrefs.DeleteKey(key);
		}
		
		public string GetKey()
		{
			return key;
		}
	}
}
