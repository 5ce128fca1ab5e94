// Stand-in for the AWS SDK's Amazon namespace: the region type, plus the JSON files in the device and server folders that the AWS stand-ins keep their state in.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

		private RegionEndpoint(string systemName)
		{
			SystemName = systemName;
		}

		internal string SystemName { get; private set; }
	}

	/// <summary>
	/// Files of the AWS stand-ins. Every read-modify-write of them holds Lock, since DynamoDB calls
	/// come from pool threads.
	/// </summary>
	internal static class LocalService
	{
		internal static readonly object Lock = new object();

		private static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			WriteIndented = true,
			DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
		};

		internal static T Read<T>(string folder, string file) where T : new()
		{
			string path = Path.Combine(folder, file);
			return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), options) : new T();
		}

		internal static void Write<T>(string folder, string file, T value)
		{
			File.WriteAllText(Path.Combine(folder, file), JsonSerializer.Serialize(value, options));
		}

		/// <summary>
		/// Runs a caller's callback; an exception it throws is logged, as the SDK does, instead of
		/// ending a pool thread and with it the process.
		/// </summary>
		internal static void Callback(Action callback)
		{
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.Log("Exception in an AWS callback: " + e);
			}
		}
	}
}
