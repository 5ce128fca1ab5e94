/*
 * Exercises the game's cloud save, conflict handling and ranking against one local server that
 * knows a single Facebook account, switching between named devices to act as separate
 * installations. CloudTestBase registers the scenes and writes the server's account list in its
 * constructor, so each test starts from that account. StartDevice then reruns intro_scene on the
 * chosen device, so whatever the device last saved or synced is what the test reads next. Await
 * turns the cloud's callback methods into blocking calls with a five-second limit, and Profile
 * builds on it to read a stored profile. The last test drives DataSync directly, without the game,
 * to check how a conflict waits for a choice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amazon;
using Amazon.CognitoIdentity;
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using DataSync.Core;
using Facebook.Unity;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Devices started at intro_scene on one server that knows the Facebook account 1001.
	/// </summary>
	public abstract class CloudTestBase : TestBase
	{
		protected CloudTestBase()
		{
			GameScenes.Register();
			// Runs before every test: the environment variable is the account a Facebook login
			// signs in as, and the JSON file is the server's account list, here one account with
			// no friends.
			Environment.SetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT", "1001");
			File.WriteAllText(Path.Combine(HostFolders.Server, "facebook-accounts.json"),
				"[{\"id\":\"1001\",\"first_name\":\"Ana\",\"last_name\":\"Lima\",\"friends\":[]}]");
		}

		internal static GameManager Game
		{
			get { return GameManager.Instance; }
		}

		protected static AwsCloudManager Cloud
		{
			get { return AwsCloudManager.Instance; }
		}

		/// <summary>
		/// Read from the live GameManager, so after each StartDevice it reflects what that device's
		/// start loaded.
		/// </summary>
		protected static uint Crystals
		{
			get { return Game.MainPlayerData.CrystalsManager.Coins.GetValue(); }
		}

		/// <summary>A start of the game on that device: GameManager.Start syncs and loads the save.</summary>
		protected void StartDevice(string device = "device")
		{
			UseDevice(device);
			Host.Start("intro_scene");
			Host.RunFrames(2);
		}

		protected static void SaveCrystals(uint crystals)
		{
			Game.MainPlayerData.CrystalsManager.SetValue(new SafeUInt(crystals));
			// Without SaveGameData the next StartDevice would load the old value; the restart
			// check in the first test relies on this write.
			Game.SaveGameData();
		}

		/// <summary>The answer of a callback that may come on a pool thread.</summary>
		protected static T Await<T>(Action<Action<T>> call)
		{
			var answer = new TaskCompletionSource<T>();
			// TrySetResult rather than SetResult, so a callback that answers twice does not throw
			// on the second answer.
			call(value => answer.TrySetResult(value));
			// The five-second cap makes a callback that never fires fail the test instead of
			// hanging it; once the wait succeeds, Result returns at once.
			Assert.True(answer.Task.Wait(5000), "no answer");
			return answer.Task.Result;
		}

		/// <summary>The lines logged while the action runs (the log keeps the lines of earlier tests).</summary>
		protected static string[] LogOf(Action action)
		{
			// Counting from the current length, 40 lines before and 43 after gives the three lines
			// the action added.
			int start = Host.Log.Count;
			action();
			return Host.Log.ToArray().Skip(start).ToArray();
		}

		protected static AlroniaUser Profile(string identity)
		{
			// The error argument is dropped, so a failed load hands the caller whatever user value
			// came with the error, and the caller's asserts catch it.
			return Await<AlroniaUser>(back => Cloud.GetDatabase().LoadProfile(identity, (user, error) => back(user)));
		}
	}

	public class CloudTests : CloudTestBase
	{
		[Fact]
		public void SavedProgressComesBackAfterARestartAndOnASecondDeviceOfTheIdentity()
		{
			StartDevice();
			// Saving 42 and restarting the same device shows the save survives a restart before
			// any login.
			SaveCrystals(42);
			StartDevice();
			Assert.Equal(42u, Crystals);

			// The login links the identity and its syncs push the save.
			Game.LoginFacebook();
			// Logging out before switching leaves device2 to start as a guest, so its 0 crystals
			// show the save is not yet shared.
			Game.LogoutFacebook();
			StartDevice("device2");
			Assert.Equal(0u, Crystals);
			Game.LoginFacebook();
			// After the login joins device2 to the identity, LoadGameData reads the pushed save,
			// and 42 proves it came from the first device.
			Game.LoadGameData();
			Assert.Equal(42u, Crystals);
		}

		/// <summary>
		/// The two choices pick opposite sides: L0071 keeps the 30 the first device synced last,
		/// and L0072 keeps the 20 device2 saved locally.
		/// </summary>
		[Theory]
		[InlineData("L0071", 30u)]
		[InlineData("L0072", 20u)]
		public void TheConflictChoiceWinsAndReloadsThePlayerData(string choice, uint kept)
		{
			StartDevice();
			Game.LoginFacebook();
			SaveCrystals(10);
			// Pushes 10 to the cloud so device2 receives it on joining, as the check for 10 below
			// confirms.
			Game.SyncronizeWithCloud();
			// Device2 starts with the Facebook session open and joins the identity.
			StartDevice("device2");
			Assert.Equal(10u, Crystals);
			// Device2 saves 20 without syncing, then the first device saves 30 and syncs, so each
			// side holds a change the other lacks.
			SaveCrystals(20);
			StartDevice();
			SaveCrystals(30);
			Game.SyncronizeWithCloud();

			// Restarting device2 syncs its 20 against the cloud's 30 and raises the conflict
			// prompt, whose text is key L0070.
			StartDevice("device2");
			Assert.Contains(LangProvider.GetText("L0070"), Host.Texts());
			Assert.True(Host.Click(LangProvider.GetText(choice)));
			Assert.Equal(kept, Crystals);
			// The choice persists: the first device restarts with the same value.
			StartDevice();
			Assert.Equal(kept, Crystals);
		}

		[Theory]
		[InlineData("L0009", 10u)]
		[InlineData("L0010", 20u)]
		public void GuestProgressIsRecoveredOrDroppedAfterLogin(string choice, uint kept)
		{
			// Device2 plays as a guest with 20 crystals and then logs in to the identity that
			// holds the first device's 10, so the login asks (key L0073) which progress to keep:
			// L0009 keeps 10, L0010 keeps the guest's 20.
			StartDevice();
			SaveCrystals(10);
			Game.LoginFacebook();
			Game.LogoutFacebook();
			StartDevice("device2");
			SaveCrystals(20);
			Game.LoginFacebook();
			Host.RunFrames(1);

			Assert.Contains(LangProvider.GetText("L0073"), Host.Texts());
			Assert.True(Host.Click(LangProvider.GetText(choice)));
			Assert.Equal(kept, Crystals);
		}

		[Fact]
		public void TheRankingProfileIsPublishedAndReadBack()
		{
			StartDevice();
			Game.LoginFacebook();
			PlayerData data = Game.MainPlayerData;
			data.Nickname = "Ana";
			data.HighestDataPoints = new SafeUInt(700);
			data.LongerDistance = new SafeUInt(1234);
			Cloud.GetRanking().Save();

			string identity = Cloud.GetCredentials().GetIdentityId();
			AlroniaUser profile = Profile(identity);
			// The stored first name is the nickname in lower case, Ana becoming ana.
			Assert.Equal("ana", profile.FirstName);
			Assert.Equal(700, profile.HighestDatapoints);
			var shown = new PlayerData();
			// Data holds the save packed by RankingSaveBuilder; reading it into a fresh PlayerData
			// shows the distance was included.
			RankingSaveBuilder.Read(shown, profile.Data);
			Assert.Equal(1234u, shown.LongerDistance.GetValue());
			// Looking the profile up by Facebook id must lead to the same identity the credentials
			// report.
			AlroniaUser byFacebook = Await<AlroniaUser>(back => Cloud.GetDatabase().LoadProfileByFacebook("1001", (user, error) => back(user)));
			Assert.Equal(identity, byFacebook.User);
		}

		[Fact]
		public void ALoginThatSwitchesIdentitySavesTheProfileUnderTheAccountsIdentity()
		{
			StartDevice();
			Game.MainPlayerData.HighestDataPoints = new SafeUInt(300);
			Game.LoginFacebook();
			Cloud.GetRanking().Save();
			Game.LogoutFacebook();
			// Read after the first device's login and logout; this is the identity the profile
			// must end up under.
			string account = Cloud.GetCredentials().GetIdentityId();
			StartDevice("device2");
			Game.MainPlayerData.Nickname = "Davi";
			Game.MainPlayerData.HighestDataPoints = new SafeUInt(500);
			// Device2 logs in from its own guest identity; a single row for 1001 carrying Davi's
			// name shows its save replaced the profile under the account's identity rather than
			// adding a second one.
			Game.LoginFacebook();
			Cloud.GetRanking().Save();

			List<AlroniaUser> top = Await<List<AlroniaUser>>(back => Cloud.GetRanking().LoadGlobalRanking((users, error) => back(users)));
			AlroniaUser player = Assert.Single(top, user => user.FacebookID == "1001");
			Assert.Equal(account, player.User);
			Assert.Equal("davi", player.FirstName);
		}

		[Fact]
		public void TheGlobalRankingListsTopScoresDescendingAndTiesShareTheOwnRank()
		{
			StartDevice();
			// The 300 profile has only its Facebook id stored.
			foreach (long score in new long[] { 900, 0, 1000, 300 })
			{
				Cloud.GetDatabase().SaveProfile(new AlroniaUser { User = "player" + score, FacebookID = "-1", GoogleID = score == 300 ? null : "-1",
					FirstName = "p" + score, HighestDatapoints = score, Data = RankingSaveBuilder.Build(new PlayerData()) });
			}
			Game.MainPlayerData.HighestDataPoints = new SafeUInt(900);
			Cloud.GetRanking().Save();

			List<AlroniaUser> top = Await<List<AlroniaUser>>(back => Cloud.GetRanking().LoadGlobalRanking((users, error) => back(users)));
			Assert.Equal(new long[] { 1000, 900, 900, 300 }, top.Select(u => u.HighestDatapoints));
			// Position 2 for 900: only 1000 lies above, so both 900s share second place instead of
			// taking 2 and 3.
			Assert.Equal(2, Await<int>(back => Cloud.GetRanking().CalculateRankingPosition(900, (position, error) => back(position))));
		}

		/// <summary>
		/// Counts conflict prompts; the last test shares one instance between both syncs.
		/// </summary>
		private class Prompts : ConflictListener
		{
			public int Count;

			public void OnConflictData()
			{
				Count++;
			}
		}

		/// <summary>
		/// Each call makes a separate DataSync for the named device over the gamedata dataset, with
		/// a Facebook login added to its credentials.
		/// </summary>
		private global::DataSync.DataSync Open(string device, Prompts prompts)
		{
			UseDevice(device);
			var credentials = new CognitoAWSCredentials("pool", RegionEndpoint.USEast1);
			credentials.AddLogin("graph.facebook.com", "token");
			var sync = new global::DataSync.DataSync(credentials, "gamedata");
			sync.SetConflictListener(prompts);
			return sync;
		}

		[Fact]
		public void AConflictWaitsForTheChoiceAndResolvingWithoutOneThrows()
		{
			var prompts = new Prompts();
			var one = Open("device", prompts);
			// Device one syncs 1, device two pulls it and saves 2 without syncing, then device one
			// syncs 3, so two's next sync meets a remote change over a local one.
			one.Save(new Dictionary<string, string> { { "data", "1" } });
			one.Synchronize();
			var two = Open("device2", prompts);
			two.Synchronize();
			two.Save(new Dictionary<string, string> { { "data", "2" } });
			UseDevice("device");
			one.Save(new Dictionary<string, string> { { "data", "3" } });
			one.Synchronize();

			UseDevice("device2");
			// No sync has found the conflict yet, so there is nothing to resolve and resolving
			// throws.
			Assert.Throws<InvalidOperationException>(() => two.ResolveConflitctWithLocal(() => { }));
			// Each sync that meets the unresolved conflict prompts again, so two syncs give a
			// count of 2, and the local 2 stays loaded while no choice is made.
			two.Synchronize();
			two.Synchronize();
			Assert.Equal(2, prompts.Count);
			Assert.Equal("2", two.Load()["data"]);
			bool chosen = false;
			// Choosing remote runs the callback and loads the cloud's 3.
			two.ResolveConflitctWithRemote(() => chosen = true);
			Assert.True(chosen);
			Assert.Equal("3", two.Load()["data"]);
			// Once the conflict is resolved, a second resolve throws.
			Assert.Throws<InvalidOperationException>(() => two.ResolveConflitctWithRemote(() => { }));
		}
	}
}
