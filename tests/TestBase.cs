using System;
using System.IO;
using Assets.Scripts.Core.Store;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test runs on its own device and server folders, removed afterwards.</summary>
	public abstract class TestBase : IDisposable
	{
		protected readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		/// <summary>A new process of the game: the Facebook session and the store it had are gone.</summary>
		protected TestBase()
		{
			FB.LogOut();
			AlroniaStore.StoreController = null;
			UseDevice("device");
			Environment.SetEnvironmentVariable("GAME_SERVER_FOLDER", Path.Combine(Root, "server"));
		}

		protected void UseDevice(string name)
		{
			Environment.SetEnvironmentVariable("GAME_DEVICE_FOLDER", Path.Combine(Root, name));
		}

		public void Dispose()
		{
			Host.Build(() => { });
			Environment.SetEnvironmentVariable("GAME_DEVICE_FOLDER", null);
			Environment.SetEnvironmentVariable("GAME_SERVER_FOLDER", null);
			if (Directory.Exists(Root))
				Directory.Delete(Root, true);
		}
	}
}
