/*
 * Plays main_scene levels from StartRun's profile setup to the ship's death, covering the loadout,
 * the HUD, friends' distances, the death and revive menus, random events, pause, the debug menu
 * and the tutorial. Crash puts a tagged planet collider on the ship for two frames to end a run at
 * a chosen moment, and Distance reads the travelled distance from which the HUD numbers and data
 * points are derived. WithFacebook rewrites the server's account list to add a friend before
 * running the test body. NextEvent keeps the run going until an event shows, and the event tests
 * read its option effects before choosing.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Environment;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.MainMenu;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.PlayerPkg.Supplies;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using Facebook.Unity;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A level of main_scene from its start to the ship's death, reached as the game does: intro_scene, then Play.
	/// The level renders its empty chunks (as in the tutorial) so that only the test's own obstacle hits the ship.
	/// </summary>
	public class LevelTests : TestBase
	{
		private static LevelManager Level
		{
			get { return LevelManager.Instance; }
		}

		private static Player Ship
		{
			get { return Player.Instance; }
		}

		private static bool Shows(string key)
		{
			return Host.Texts().Contains(LangProvider.GetText(key));
		}

		/// <summary>Starts the game, sets the saved profile (tutorial done unless it says otherwise) and plays.</summary>
		private static PlayerData Play(Action<PlayerData> profile = null)
		{
			return StartRun(profile);
		}

		/// <summary>The ship runs into a planet.</summary>
		private static void Crash()
		{
			// Placed on the ship itself so the collision happens in the next frame; destroying it
			// afterwards keeps it from touching a revived ship again.
			GameObject planet = new GameObject("Planet", typeof(CircleCollider2D));
			planet.tag = "Planet";
			planet.transform.position = Ship.transform.position;
			Host.RunFrames(2);
			UnityEngine.Object.Destroy(planet);
		}

		private static float Distance
		{
			get { return Ship.GetComponent<PlayerMovement>().TraveledDistance.GetValue(); }
		}

		[Fact]
		public void ALevelStartsWithTheSavedGearsSuppliesAndAttributes()
		{
			Play(data =>
			{
				data.Health.Increment();
				data.EquippedGears[GearType.WEAPON] = GearFactory.ARMAMENT_GEAR;
				data.EquippedGears[GearType.STATS] = GearFactory.SHIELD_OPTIMIZER_GEAR;
				data.EquippedSupplies[(int)SupplyType.EXTRA_SHIELD] = true;
			});

			Assert.Equal(LevelState.RUNNING, Level.State);
			Assert.IsType<ArmamentWeaponGear>(Ship.Gears.GetGear(GearType.WEAPON));
			Assert.IsType<ShieldOptimizerGear>(Ship.Gears.GetGear(GearType.STATS));
			Assert.NotNull(Ship.supplySlot.GetComponentInChildren<ExtraShieldSupply>());
			// The saved health increment and the shield optimizer gear show up as maxima of 3
			// each.
			Assert.Equal(3, Ship.Health.MaxHealth.GetValue());
			Assert.Equal(3, Ship.Shield.MaxShield.GetValue());
		}

		[Fact]
		public void TheHudShowsDataPointsFromTheDistance()
		{
			Play();
			Host.RunSeconds(5f);
			Host.Click("PauseButton");

			Assert.True(Distance > 10f);
			// Data points shown are the distance times DATAPOINTS_PER_UNIT truncated to uint, and
			// the distance is shown truncated to int; pausing first stops the run so both match
			// the screen.
			Assert.Contains(((uint)(Distance * PlayerSessionDataPoints.DATAPOINTS_PER_UNIT)).ToString(), Host.Texts());
			Assert.Contains(((int)Distance).ToString(), Host.Texts());
		}

		/// <summary>Runs the test signed in to Facebook as Ana, whose friend Bia plays too.</summary>
		private static void WithFacebook(Action test)
		{
			// Account 1001 lists 1002 as a friend; 1002 has no friend list of its own.
			File.WriteAllText(Path.Combine(HostFolders.Server, "facebook-accounts.json"),
				"[{\"id\":\"1001\",\"first_name\":\"Ana\",\"last_name\":\"Lima\",\"friends\":[\"1002\"]},{\"id\":\"1002\",\"first_name\":\"Bia\",\"last_name\":\"Reis\"}]");
			Environment.SetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT", "1001");
			test();
		}

		[Fact]
		public void TheLevelShowsTheOwnAndTheFriendsBestDistances()
		{
			WithFacebook(() =>
			{
				Play(profile =>
				{
					profile.LongerDistance = new SafeUInt(120);
					GameManager.Instance.LoginFacebook();
					PlayerData friend = new PlayerData();
					friend.LongerDistance = new SafeUInt(300);
					// The friend's profile is stored under Facebook id 1002 with a 300 distance in
					// its packed data, which the level shows as 300yl.
					AwsCloudManager.Instance.GetDatabase().SaveProfile(new AlroniaUser { User = "friend", FacebookID = "1002", GoogleID = "-1", FirstName = "Bia", Data = RankingSaveBuilder.Build(friend) });
				});
				// Up to 100 frames with 10 ms sleeps give the cloud's worker threads about a
				// second to deliver the friend's distance.
				for (int i = 0; i < 100 && !Host.Texts().Contains("300yl"); i++)
				{
					System.Threading.Thread.Sleep(10);
					Host.RunFrames(1);
				}

				Assert.True(Shows("L0044"));
				// The own best of 120 and the friend's 300 both show with the yl suffix.
				Assert.Contains("120yl", Host.Texts());
				Assert.Contains("Bia", Host.Texts());
				Assert.Contains("300yl", Host.Texts());
			});
		}

		[Fact]
		public void TheDeathMenuShowsTheRecordSharesItAndRestarts()
		{
			WithFacebook(() =>
			{
				PlayerData data = Play(profile => GameManager.Instance.LoginFacebook());
				Host.RunSeconds(3f);
				Crash();
				Assert.True(Shows("L0410"));
				// Declining the revive offered by L0410 leads to the death menu, shown by L0402.
				Host.Click("ReviveNo");

				Assert.True(Shows("L0402"));
				Assert.True(data.HighestDataPoints.GetValue() > 0);
				// The record saved on death is this run's data points and its truncated distance.
				Assert.Equal(Ship.DataPoints.DataPoints.GetValue(), data.HighestDataPoints.GetValue());
				Assert.Equal((uint)Distance, data.LongerDistance.GetValue());
				Host.Click("Share");
				Assert.Contains("Compartilhamento do score no Facebook efetuado com sucesso!", Host.Log);

				float distance = Distance;
				// Restart needs a confirm; a second into the new run the distance is below the old
				// one, so the run started over.
				Host.Click("Restart");
				Host.Click("RestartConfirm");
				Host.RunSeconds(1f);
				Assert.True(Distance < distance);
				Assert.Equal(LevelState.RUNNING, Level.State);
				Assert.Equal(1f, Time.timeScale);

				// The new run's track plays to its end (90 s).
				int tracks = Host.Log.Count(line => line.StartsWith("Background music playing now"));
				// With one second of the new run already played, 88 more keep it inside the track,
				// so the count of track-start lines must not grow.
				Host.RunSeconds(88f);
				Assert.Equal(tracks, Host.Log.Count(line => line.StartsWith("Background music playing now")));
			});
		}

		[Fact]
		public void TheContinueSupplyRevivesOnceThenThePaidReviveIsOffered()
		{
			Play(profile => profile.EquippedSupplies[(int)SupplyType.CONTINUE] = true);
			Host.RunSeconds(2f);
			Crash();

			// The continue supply revives on its own: the level goes to REVIVING without the paid
			// prompt and 3.5 seconds later runs again with 1 health.
			Assert.Equal(LevelState.REVIVING, Level.State);
			Assert.False(Shows("L0410"));
			Host.RunSeconds(3.5f);
			Assert.Equal(LevelState.RUNNING, Level.State);
			Assert.Equal(1, Ship.Health.Health.GetValue());

			// With the supply used up, the second crash brings the paid revive prompt.
			Host.RunSeconds(3.5f);
			Crash();
			Assert.True(Shows("L0410"));
		}

		[Fact]
		public void TheShipRevivesWithAnAdThenWithCrystalsThenDies()
		{
			PlayerData data = Play(profile => profile.CrystalsManager.SetValue(new SafeUInt(5)));
			Host.RunSeconds(2f);
			Crash();
			// The ad revive restores 1 health and 1 shield, and nine seconds later the run goes
			// on.
			Host.Click("ReviveAd");
			Assert.Equal(1, Ship.Health.Health.GetValue());
			Assert.Equal(1, Ship.Shield.Shield.GetValue());
			Host.RunSeconds(9f);
			Assert.Equal(LevelState.RUNNING, Level.State);

			Crash();
			// The ad button no longer takes a click on the second crash; the crystal revive takes
			// 1 of the 5 crystals and restores full health.
			Assert.False(Host.Click("ReviveAd"));
			Host.Click("ReviveCrystals");
			Assert.Equal(4u, data.CrystalsManager.Coins.GetValue());
			Assert.Equal(Ship.Health.MaxHealth.GetValue(), Ship.Health.Health.GetValue());
			Host.RunSeconds(9f);
			Assert.Equal(LevelState.RUNNING, Level.State);

			// With both revives spent, the third crash shows L0403 and no revive prompt.
			Crash();
			Assert.False(Shows("L0410"));
			Assert.True(Shows("L0403"));
		}

		/// <summary>Plays on until an event shows, and returns it.</summary>
		private static Assets.Scripts.Environment.Event NextEvent()
		{
			// At most 60 one-second steps; the event must not arrive before the level's
			// EventDistance, and Single fails if no event title, or more than one, is on screen.
			for (int i = 0; i < 60 && Level.State != LevelState.SHOWING_EVENT; i++)
				Host.RunSeconds(1f);
			Assert.True(Distance >= Level.EventDistance);
			return EventManager.Instance.events.Single(e => Shows(e.title));
		}

		[Fact]
		public void ARandomEventsChoiceChangesTheShipsMaximaAndPoints()
		{
			Play();
			Assets.Scripts.Environment.Event shown = NextEvent();
			// Cloned because the event's own array may change on a choice, as the next test
			// checks.
			sbyte[] effects = (sbyte[])shown.optionB.effects.Clone();
			// The first four effects map in order onto the maxima of health, shield, propellant
			// and shots, and the fifth is a change in data points.
			int[] before = { Ship.Health.MaxHealth.GetValue(), Ship.Shield.MaxShield.GetValue(), Ship.Propellant.MaxPropelant, Ship.Shots.MaxShots.GetValue() };
			// Points collected apart from the distance: the total minus distance times
			// DATAPOINTS_PER_UNIT, which stays comparable while the ship keeps moving.
			uint collected = Ship.DataPoints.DataPoints.GetValue() - (uint)(Distance * PlayerSessionDataPoints.DATAPOINTS_PER_UNIT);

			Host.RunSeconds(2.5f);
			Host.Click("OptionB");
			Assert.True(Shows(shown.optionB.resultDescription));
			Host.Click("EventContinue");

			Assert.Equal(LevelState.RUNNING, Level.State);
			Assert.Equal(1, Ship.EventsCompleted);
			int[] after = { Ship.Health.MaxHealth.GetValue(), Ship.Shield.MaxShield.GetValue(), Ship.Propellant.MaxPropelant, Ship.Shots.MaxShots.GetValue() };
			Assert.Equal(before.Select((value, i) => value + effects[i]), after);
			// For example, 12 collected with an effect of 5 must leave 17 collected, whatever the
			// distance added meanwhile.
			Assert.Equal(collected + (uint)effects[4], Ship.DataPoints.DataPoints.GetValue() - (uint)(Distance * PlayerSessionDataPoints.DATAPOINTS_PER_UNIT));
		}

		[Fact]
		public void AnEffectTheShipCannotTakeIsDroppedAndTheEventKeepsIt()
		{
			Play();
			Assets.Scripts.Environment.Event shown = NextEvent();
			sbyte[] effects = (sbyte[])shown.optionA.effects.Clone();
			// Every option A lowers the health, the shield or the shots: none can go lower now.
			Ship.Health.MaxHealth = new SafeSByte(1);
			Ship.Shield.MaxShield = new SafeSByte(1);
			Ship.Shots.MaxShots = new SafeSByte(0);

			Host.RunSeconds(2.5f);
			Host.Click("OptionA");
			Host.Click("EventContinue");
			// Compared with the clone taken before, refusing the effects must leave the event's
			// own array unchanged.
			Assert.Equal(effects, shown.optionA.effects);
		}

		[Fact]
		public void ANegativePointsEffectTakesCollectedPointsOffDownToNone()
		{
			Play();
			Ship.DataPoints.AddDataPoints(new SafeUInt(30));
			uint distancePoints = Ship.DataPoints.DataPoints.GetValue() - 30;

			// Taking 20 off 30 collected leaves 10, and the second -20 stops at the distance
			// points: 10 minus 20 gives 0 collected, not a wrapped value.
			Ship.ApplyEventChanges(new sbyte[] { 0, 0, 0, 0, -20 });
			Assert.Equal(distancePoints + 10, Ship.DataPoints.DataPoints.GetValue());
			Ship.ApplyEventChanges(new sbyte[] { 0, 0, 0, 0, -20 });
			Assert.Equal(distancePoints, Ship.DataPoints.DataPoints.GetValue());
		}

		[Fact]
		public void PauseResumesAfterTheCountdown()
		{
			Play();
			Host.Click("PauseButton");
			Assert.Equal(LevelState.PAUSED, Level.State);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shows("L0407"));

			Host.Click("Resume");
			// 1.5 seconds after Resume the countdown shows 2 and the level still counts as paused;
			// two more seconds bring it back to RUNNING at full time scale.
			Host.RunSeconds(1.5f);
			Assert.Equal("2", CountdownFeedback.Instance.LabelText.text);
			Assert.Equal(LevelState.PAUSED, Level.State);
			Host.RunSeconds(2f);
			Assert.Equal(LevelState.RUNNING, Level.State);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void ThePauseSliderLeavesToTheMenu()
		{
			Play();
			Host.Click("PauseButton");
			SliderController slider = PauseMenuManager.Instance.menu.GetComponentInChildren<SliderController>();
			Vector2 knob = Camera.main.WorldToScreenPoint(slider.sliderButton.position);
			// The knob is dragged 250 screen pixels down from where it is drawn; after 1.5 seconds
			// the menu has replaced the level.
			Host.Drag(knob, knob + new Vector2(0f, -250f));
			Host.RunSeconds(1.5f);

			Assert.True(MainMenuManager.Instance != null);
			Assert.True(Level == null);
		}

		[Fact]
		public void DebugModeSwitchesTheMovementAndResetsTheSave()
		{
			PlayerData data = Play(profile => profile.CrystalsManager.SetValue(new SafeUInt(9)));
			Host.Click("PauseButton");
			Host.Click("DebugButton");
			// Debug menu entries are clicked by their shown labels.
			Host.Click("Movimento Teleporte");
			Assert.Equal(PlayerMovementTypes.TELEPORT, Ship.GetComponent<PlayerMovement>().GetMovementType());

			Host.RunFrames(1);
			Host.Click("DebugButton");
			Host.Click("Reinicia Save e o Jogo");
			Host.RunSeconds(1.5f);
			Assert.True(MainMenuManager.Instance != null);
			// Resetting the save drops the 9 crystals to 0 and returns to the menu at normal time
			// scale.
			Assert.Equal(0u, data.CrystalsManager.Coins.GetValue());
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheDeathMenuLeavesToTheHangarAndToTheMenu()
		{
			Play();
			Crash();
			Host.Click("ReviveNo");
			// From the death menu the hangar opens (L0378), and GameManager.Play starts a new
			// level from there; leaving to the menu instead shows no hangar.
			Host.Click("BackToHangar");
			Host.RunSeconds(1.5f);
			Assert.True(Shows("L0378"));

			GameManager.Instance.Play();
			Host.RunSeconds(1.5f);
			Assert.Equal(LevelState.RUNNING, Level.State);
			Crash();
			Host.Click("ReviveNo");
			Host.Click("BackToMenu");
			Host.RunSeconds(1.5f);
			Assert.True(MainMenuManager.Instance != null);
			Assert.False(Shows("L0378"));
		}

		[Fact]
		public void TheTutorialShowsItsHelpInOrderAndEndsInTheHangar()
		{
			PlayerData data = Play(profile => profile.HasMadeTutorial = false);
			// With HasMadeTutorial false the level opens paused on help L0115, then L0116, and
			// only after both runs as RUNNING_TUTORIAL.
			Assert.Equal(LevelState.PAUSED, Level.State);
			Assert.True(Shows("L0115"));
			Host.Click("HelpOk");
			Host.RunFrames(1);
			Assert.True(Shows("L0116"));
			Host.Click("HelpOk");
			Assert.Equal(LevelState.RUNNING_TUTORIAL, Level.State);

			Vector2 ship = Camera.main.WorldToScreenPoint(Ship.transform.position);
			// Dragging the ship 100 pixels down is the move that brings the third help, L0117.
			Host.Drag(ship, ship + new Vector2(0f, -100f));
			Assert.True(Shows("L0117"));
			Host.Click("HelpOk");

			// Up to 300 seconds for help L0118, which the check below ties to reaching 100 or more
			// data points.
			for (int i = 0; i < 300 && !Shows("L0118"); i++)
				Host.RunSeconds(1f);
			Assert.True(Ship.DataPoints.DataPoints.GetValue() >= 100);
			Host.Click("HelpOk");
			Host.RunSeconds(1.5f);
			// Closing it marks the tutorial journey done and opens the hangar at normal speed.
			Assert.True(data.HasMadeTutorialJourney);
			Assert.True(Shows("L0378"));
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
