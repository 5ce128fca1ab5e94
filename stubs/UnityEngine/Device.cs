// Stand-in for the engine's device services: input, screen, preferences, resources, log, vibration and the host folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	internal static class HostFolders
	{
		internal static string Device
		{
			get { return Folder("GAME_DEVICE_FOLDER", "device"); }
		}

		internal static string Server
		{
			get { return Folder("GAME_SERVER_FOLDER", "server"); }
		}

		private static string Folder(string setting, string fallback)
		{
			string path = Path.GetFullPath(Environment.GetEnvironmentVariable(setting) ?? fallback);
			Directory.CreateDirectory(path);
			return path;
		}
	}

	public static class Input
	{
		private static readonly List<Touch> touches = new List<Touch>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		internal static void Reset()
		{
			touches.Clear();
			keysDown.Clear();
		}

		internal static void SetTouches(IEnumerable<Touch> current)
		{
			touches.Clear();
			touches.AddRange(current);
		}

		internal static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		internal static void EndFrame()
		{
			touches.Clear();
			keysDown.Clear();
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		/// <summary>
		/// Always zero here, and the mouse button queries below always return false, so only
		/// touches and keys set by the host reach the game; Unity reports the real mouse.
		/// </summary>
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable fields here, while in Unity they are read-only properties that
		/// give the actual screen size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Handheld
	{
		/// <summary>
		/// This only writes a log line here instead of vibrating the device.
		/// </summary>
		public static void Vibrate()
		{
			Debug.Log("Handheld.Vibrate");
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(HostFolders.Device, "playerprefs.json"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Forget()
		{
			values = null;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public class TextAsset : Object
	{
		private readonly string content;

		internal TextAsset(string content)
		{
			this.content = content;
		}

		public string text
		{
			get { return content; }
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			string file = Directory.Exists(folder)
				? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileName(f) == name || Path.GetFileNameWithoutExtension(f) == name)
				: null;
			// Any file found is read as text and returned as a TextAsset, whatever its kind,
			// unlike Unity, which returns the asset in its own type.
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
		}
	}

	public static class Debug
	{
		internal static readonly List<string> Lines = new List<string>();

		private static void Write(string line)
		{
			lock (Lines)
			{
				Lines.Add(line);
				Console.WriteLine(line);
			}
		}

		public static void Log(object message)
		{
			Write(message?.ToString());
		}

		public static void LogWarning(object message)
		{
			Write("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Write("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception: " + exception);
		}

		public static void LogFormat(Object context, string format, params object[] args)
		{
			Write(string.Format(format, args));
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
