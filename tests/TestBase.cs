using System;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Store;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.PlayerPkg;
using Scenes;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test runs on its own device and server folders, removed afterwards once the profile saves have landed.</summary>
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

		/// <summary>
		/// From the intro into a run, as Play does it, with the saved profile set up first (tutorial done
		/// unless it says otherwise). With emptyChunks only the empty chunks render (as in the tutorial), so
		/// nothing of the map gets in the way of the test's own objects.
		/// </summary>
		internal static PlayerData StartRun(Action<PlayerData> profile = null, bool emptyChunks = true)
		{
			GameScenes.Register();
			Host.Start("intro_scene");
			Host.RunFrames(2);
			PlayerData data = GameManager.Instance.MainPlayerData;
			data.HasMadeTutorial = true;
			profile?.Invoke(data);
			GameManager.Instance.Play();
			RunUntil(() => ChunkLoader.Instance != null);
			if (emptyChunks)
				ChunkLoader.Instance.RenderEmptyChunks = true;
			Host.RunSeconds(1f);
			return data;
		}

		internal static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 500 && !done(); i++)
				Host.RunFrames(1);
		}

		protected static void WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 500 && !condition(); i++)
				Thread.Sleep(10);
			Assert.True(condition());
		}

		private static int Logged(string text)
		{
			lock (Debug.Lines)
				return Debug.Lines.Count(line => line != null && line.Contains(text));
		}

		public void Dispose()
		{
			// The game saves profiles on pool threads without waiting: let them land before the folders go.
			// A query still running may queue more work, so the pool must stay idle for ten checks in a row.
			int idle = 0;
			for (int i = 0; i < 500 && idle < 10; i++, Thread.Sleep(10))
				idle = ThreadPool.PendingWorkItemCount == 0 && Logged("Salvando perfil") == Logged("Perfil salvo") + Logged("Falha ao salvar") ? idle + 1 : 0;
			Assert.Equal(10, idle);
			Host.Build(() => { });
			Environment.SetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT", null);
			Environment.SetEnvironmentVariable("GAME_DEVICE_FOLDER", null);
			Environment.SetEnvironmentVariable("GAME_SERVER_FOLDER", null);
			if (Directory.Exists(Root))
				Directory.Delete(Root, true);
		}
	}
}
