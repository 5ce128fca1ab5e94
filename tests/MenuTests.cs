/*
 * MenuTestBase brings the game from intro_scene to the main menu with the host's taps, drags and
 * second touch, setting player prefs and the profile on the way; MenuTests then flies the menu
 * ship into buttons and checks the hangar, stores, settings, modals and ranking. StartToLogo comes
 * first and StartMenu builds on it: it marks the tips as seen before the scene starts and applies
 * the test's profile before the second touch opens the buttons. Until polls frames with a short
 * sleep so cloud callbacks from other threads can land, failing after 1000 tries. FlyTo turns a
 * button's position into a slingshot drag on the ship.
 */
using System;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Core;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.MainMenu;
using Assets.Scripts.MainMenu;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.Security;
using Assets.Scripts.Utils;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game started at intro_scene and driven into the menu with the host's input, as a player does.</summary>
	public abstract class MenuTestBase : TestBase
	{
		protected MenuTestBase()
		{
			GameScenes.Register();
		}

		internal static PlayerData Data
		{
			get { return GameManager.Instance.MainPlayerData; }
		}

		protected static uint Datapoints
		{
			get { return Data.DataPointManager.Coins.GetValue(); }
		}

		protected static void Pref(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			// Save writes the prefs out at once, so a scene start right after reads them.
			PlayerPrefs.Save();
		}

		protected static string Text(string key)
		{
			return LangProvider.GetText(key);
		}

		protected static bool Shows(string text)
		{
			return Host.Texts().Contains(text);
		}

		/// <summary>Runs frames until the condition holds, leaving the cloud's worker threads time to answer.</summary>
		protected static void Until(Func<bool> condition)
		{
			// About 1000 frames with 1 ms sleeps; the condition is checked once more after the
			// loop so the assert reflects the last state.
			for (int i = 0; i < 1000 && !condition(); i++)
			{
				Host.RunFrames(1);
				Thread.Sleep(1);
			}
			Assert.True(condition(), "timed out");
		}

		protected static MainMenuButtonsController Buttons
		{
			get { return MainMenuButtonsController.Instance; }
		}

		/// <summary>Intro: wait for the prompt, tap twice; the menu loads and its ship flies to the logo.</summary>
		protected static void StartToLogo()
		{
			Host.Start("intro_scene");
			// 1.1 seconds lets the touch prompt become ready; the first tap shows it, the second
			// loads the menu, and the wait ends once the menu task expects the exploding touch.
			Host.RunSeconds(1.1f);
			Host.Tap(new Vector2(360, 640));
			Host.Tap(new Vector2(360, 640));
			Until(() => MainMenuManager.Instance != null && MainMenuManager.Instance.GetCurrentTask() is WaitingUserExplodeMainMenuTask);
			Host.RunFrames(2);
		}

		/// <summary>The menu, tips already seen, with the profile set by the test before the menu appears.</summary>
		internal static void StartMenu(Action<PlayerData> profile = null)
		{
			// Marked as seen before the scene starts so no tip interrupts the flow.
			Pref("show_doubletouch_tip", "False");
			Pref("show_slide_tip", "False");
			Pref("show_hangar_tip", "False");
			StartToLogo();
			// The nickname and both tutorial flags are set so the menu asks for neither; the
			// profile callback runs after them, so a test can undo them, as the hangar tutorial
			// test does.
			Data.Nickname = "pilot";
			Data.HasMadeTutorial = true;
			Data.HasMadeTutorialJourney = true;
			profile?.Invoke(Data);
			// The second touch explodes the ship, and the menu then waits for a button choice.
			Host.SecondTouch(new Vector2(360, 192));
			Until(() => MainMenuManager.Instance.GetCurrentTask() is WaitingPlayerSelectMainMenuTask);
			Host.RunFrames(2);
		}

		/// <summary>A slingshot drag that sends the ship toward the flying button, then the second it takes to choose it.</summary>
		internal static void FlyTo(MainMenuButton button)
		{
			Transform ship = PlayerMainMenu.Instance.transform;
			Vector2 from = Camera.main.WorldToScreenPoint(ship.position);
			Vector2 way = ((Vector2)(button.transform.position - ship.position)).normalized;
			// Slingshot: the drag runs 200 pixels from the ship directly away from the button, so
			// the release sends it toward the button.
			Host.Drag(from, from - way * 200f);
			Host.RunSeconds(2.5f);
		}

		internal static bool IsOpen(MenuForm form)
		{
			return form.FormGameObject.activeSelf;
		}
	}

	public class MenuTests : MenuTestBase
	{
		[Fact]
		public void FlyingIntoButtonsOpensTheirFormsAndTheBackKeyClosesThemThenQuits()
		{
			StartMenu();
			FlyTo(Buttons.ButtonHangar);
			Assert.True(IsOpen(HangarMenu.Instance));
			// The back key closes the open form and shows the menu ship again.
			Host.BackKey();
			Assert.False(IsOpen(HangarMenu.Instance));
			Assert.True(PlayerMainMenu.Instance.gameObject.activeSelf);

			FlyTo(Buttons.ButtonSocial);
			Assert.True(IsOpen(RankingMenu.Instance));
			Host.BackKey();
			Assert.False(IsOpen(RankingMenu.Instance));

			// Set just before quitting: the back key on the bare menu asks to quit (L0080), and
			// after confirming with L0009 a restart still loads 123.
			Data.DataPointManager.SetValue(new SafeUInt(123));
			Host.BackKey();
			Assert.True(Shows(Text("L0080")));
			Host.Click(Text("L0009"));
			Assert.True(Host.Quitted);

			Host.Start("intro_scene");
			Host.RunFrames(2);
			Assert.Equal(123u, Datapoints);
		}

		[Fact]
		public void FirstRunShowsTheSlideTipThenChecksAndSavesTheNickname()
		{
			// Resets a static flag an earlier test may have set, so the nickname request runs
			// again here.
			typeof(WaitingPlayerSelectMainMenuTask).GetField("alreadyRequestedNickname", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			Pref("show_doubletouch_tip", "False");
			StartToLogo();
			// A profile named ace is stored so that Ace is refused as a taken name.
			AwsCloudManager.Instance.GetDatabase().SaveProfile(new AlroniaUser
			{
				User = "other", FacebookID = "-1", GoogleID = "-1", FirstName = "ace", Data = RankingSaveBuilder.Build(new PlayerData())
			});
			Host.SecondTouch(new Vector2(360, 192));
			Until(() => Shows(Text("L0025")));
			Host.Click("HelpOk");
			Assert.True(IsOpen(RegisterNameModal.Instance));

			// Pairs of a refused nickname and the error key expected for it, walked two at a time.
			string[] refused = { " ", "L0066", "Admin", "L0064", "Ace", "L0065" };
			for (int i = 0; i < refused.Length; i += 2)
			{
				Host.Set("NicknameInput", refused[i]);
				Host.Click("NicknameConfirm");
				Until(() => RegisterNameModal.Instance.ErrorLabel.text == Text(refused[i + 1]));
			}
			// The trailing space is trimmed: Pilot is what the restart loads.
			Host.Set("NicknameInput", "Pilot ");
			Host.Click("NicknameConfirm");
			Until(() => !IsOpen(RegisterNameModal.Instance));
			Assert.True(Buttons.Panel.activeSelf);

			Host.Start("intro_scene");
			Host.RunFrames(2);
			Assert.Equal("Pilot", Data.Nickname);
		}

		[Fact]
		public void HangarUpgradesAnAttributeOnlyWithEnoughDatapoints()
		{
			// 150 data points: the first propellant upgrade costs 100 and leaves 50, the next
			// costs 500 and is refused with L0012 showing that cost.
			StartMenu(p => p.DataPointManager.SetValue(new SafeUInt(150)));
			FlyTo(Buttons.ButtonHangar);
			Host.Click("PropellantUpgrade");
			Assert.True(Shows(string.Format(Text("L0048"), Text("L0321"), 100)));
			Host.Click(Text("L0009"));
			Assert.Equal(2, Data.Propellant.GetValue().GetValue());
			Assert.Equal(50u, Datapoints);
			Assert.True(Shows("500"));

			Host.Click("PropellantUpgrade");
			Assert.True(Shows(string.Format(Text("L0012"), 500)));
			Assert.Equal(2, Data.Propellant.GetValue().GetValue());
		}

		[Fact]
		public void TheFirstUpgradeRunsTheHangarTutorial()
		{
			// With HasMadeTutorial false and 100 points, the hangar opens its tutorial with the
			// top panel at 0.5 alpha, and the back key, other upgrades and the back button are
			// blocked until the propellant upgrade is bought.
			StartMenu(p =>
			{
				p.HasMadeTutorial = false;
				p.DataPointManager.SetValue(new SafeUInt(100));
			});
			FlyTo(Buttons.ButtonHangar);
			Assert.True(Shows(Text("L0119")));
			Assert.Equal(0.5f, HangarMenu.Instance.TopPanel.alpha);
			Host.Click("HelpOk");
			Host.BackKey();
			Assert.False(Host.Click("HealthUpgrade"));
			Assert.False(Host.Click("HangarBack"));
			Assert.True(IsOpen(HangarMenu.Instance));

			Host.Click("PropellantUpgrade");
			Host.Click(Text("L0009"));
			Assert.True(Shows(Text("L0120")));
			Host.Click("HelpOk");
			// The second help, L0120, ends it, restoring full alpha and setting the flag.
			Assert.Equal(1f, HangarMenu.Instance.TopPanel.alpha);
			Assert.True(Data.HasMadeTutorial);
		}

		[Fact]
		public void TheStoreBuysEquipsAndRefusesGears()
		{
			// 400 points with the gravity pulse already owned: the gear under L0273 costs 300 (400
			// down to 100) and is equipped, the owned L0275 is equipped with no charge, and L0277
			// costs 900 and is refused.
			StartMenu(p =>
			{
				p.DataPointManager.SetValue(new SafeUInt(400));
				p.OwnedGears[GearType.WEAPON].Add(GearFactory.GRAVITY_PULSE_GEAR);
			});
			FlyTo(Buttons.ButtonHangar);
			Host.Click("WeaponStoreButton");
			Assert.True(IsOpen(StoreMenu.Instance));

			Host.Click(Text("L0273"));
			Host.Click(Text("L0009"));
			Assert.Equal(100u, Datapoints);
			Assert.Equal(GearFactory.ARMAMENT_GEAR, Data.EquippedGears[GearType.WEAPON]);

			Host.Click(Text("L0275"));
			Assert.Equal(GearFactory.GRAVITY_PULSE_GEAR, Data.EquippedGears[GearType.WEAPON]);
			Assert.True(Shows(Text("L0082")));

			Host.Click(Text("L0277"));
			Assert.True(Shows(string.Format(Text("L0012"), 900)));
			Assert.DoesNotContain(GearFactory.OVERCLOCK_GEAR, Data.OwnedGears[GearType.WEAPON]);
		}

		[Fact]
		public void TheCrystalButtonOpensTheCrystalStoreThatExchangesCrystals()
		{
			// 60 crystals: one L0331 exchange takes 50 crystals and gives 550 data points, and a
			// second with 10 left shows L0265 instead.
			StartMenu(p => p.CrystalsManager.SetValue(new SafeUInt(60)));
			Host.Click("CrystalStoreButton");
			Assert.True(IsOpen(StoreMenu.Instance));

			Host.Click(Text("L0331"));
			Host.Click(Text("L0009"));
			Assert.Equal(10u, Data.CrystalsManager.Coins.GetValue());
			Assert.Equal(550u, Datapoints);

			Host.Click(Text("L0331"));
			Assert.True(Shows(Text("L0265")));
		}

		[Fact]
		public void SupplyCheckBoxesBuyAndRefundSupplies()
		{
			// Checking the L0303 supply buys it for 50 and first shows help L0034; the L0307
			// supply costs 80, more than the 50 left, and is refused; unchecking L0303 refunds the
			// 50.
			StartMenu(p => p.DataPointManager.SetValue(new SafeUInt(100)));
			FlyTo(Buttons.ButtonHangar);
			Host.Click(Text("L0303"));
			Assert.True(Shows(Text("L0034")));
			Host.Click("HelpOk");
			Assert.Equal(50u, Datapoints);
			Assert.True(Data.EquippedSupplies[0]);

			Host.Click(Text("L0307"));
			Assert.True(Shows(string.Format(Text("L0012"), 80)));
			Assert.False(Data.EquippedSupplies[2]);

			Host.Click(Text("L0303"));
			Assert.Equal(100u, Datapoints);
			Assert.False(Data.EquippedSupplies[0]);
		}

		[Fact]
		public void SettingsStoreVolumesVibrationAndMiniHud()
		{
			StartMenu();
			Host.Click("SettingsButton");
			Host.Set("SoundSlider", "0.25");
			Host.Set("MusicSlider", "0.5");
			Host.Click("VibrationToggle");
			Host.Click("MiniHudToggle");
			// Slider values are stored as strings, and the two toggles as False once switched off.
			Assert.Equal("0.25", PlayerPrefs.GetString("sound_volume", ""));
			Assert.Equal("0.5", PlayerPrefs.GetString("music_volume", ""));
			Assert.Equal("False", PlayerPrefs.GetString("force_feedback", ""));
			Assert.Equal("False", PlayerPrefs.GetString("ship_minihud", ""));

			Host.Click("SettingsBack");
			// Half a second lets the settings close before L0386 is checked as gone.
			Host.RunSeconds(0.5f);
			Assert.False(Shows(Text("L0386")));
		}

		[Fact]
		public void CreditsHelpWindowAndAttributeDescriptions()
		{
			StartMenu();
			Host.Click("CreditsButton");
			Assert.True(Shows(Text("L0401")));
			Host.Click("CreditsBack");
			Host.RunSeconds(0.5f);
			Assert.False(IsOpen(CreditsModal.Instance));

			Assert.False(Shows(Text("L0362")));
			Host.Click("HelpButton");
			Assert.True(Shows(Text("L0362")));
			Host.BackKey();
			Assert.False(Shows(Text("L0362")));

			FlyTo(Buttons.ButtonHangar);
			Host.Click("ShieldInfo");
			Assert.True(Shows(Text("L0318")));
		}

		[Fact]
		public void PlayWarnsAboutUnspentDatapointsThenLoadsTheLevel()
		{
			StartMenu(p => p.DataPointManager.SetValue(new SafeUInt(10)));
			// 10 unspent points bring the L0014 warning; L0010 stays in the menu, and the second
			// time ticking the toggle before L0009 loads the level and stores the warning as off.
			FlyTo(Buttons.ButtonPlay);
			Assert.True(Shows(Text("L0014")));
			Host.Click(Text("L0010"));
			Assert.Equal("menu_scene", Application.loadedLevelName);

			FlyTo(Buttons.ButtonPlay);
			Host.Click("ModalToggle");
			Host.Click(Text("L0009"));
			Until(() => Application.loadedLevelName == "main_scene");
			Assert.Equal("False", PlayerPrefs.GetString("show_level_start_warning", ""));
		}

		[Fact]
		public void AModalButtonsActionCanOpenTheNextModal()
		{
			StartMenu();
			// The first modal's confirm opens a second modal from inside its action; the second
			// must stay open after the first closes, and one back key closes it without the quit
			// prompt.
			ModalPanel.Instance.Choice("first", () => ModalPanel.Instance.Choice("second", () => { }, () => { }, () => { }), () => { }, () => { });
			Host.Click(Text("L0009"));
			Assert.True(Shows("second"));
			Host.BackKey();
			Assert.False(Shows("second"));
			Assert.False(Shows(Text("L0080")));
		}

		[Fact]
		public void ARankingRowOpensThatPlayersProfile()
		{
			StartMenu();
			PlayerData other = new PlayerData();
			other.EquippedGears[GearType.WEAPON] = GearFactory.OVERCLOCK_GEAR;
			// Stored with a 900 score and an Overclock weapon so the profile view has both to
			// show.
			AwsCloudManager.Instance.GetDatabase().SaveProfile(new AlroniaUser
			{
				User = "other", FacebookID = "-1", GoogleID = "-1", FirstName = "ace", HighestDatapoints = 900, Data = RankingSaveBuilder.Build(other)
			});
			FlyTo(Buttons.ButtonSocial);
			Host.Click("GlobalTab");
			Until(() => Shows("ace"));

			Host.Click("ace");
			Assert.True(IsOpen(ProfileMenu.Instance));
			Assert.False(IsOpen(RankingMenu.Instance));
			Assert.True(Shows("ace"));
			Assert.True(Shows("900"));
			// Slot index 2 holds the weapon gear, spawned as the read-only prefab clone.
			Transform weapon = ProfileMenu.Instance.ShipPlayer.GetComponent<PlayerGearSpriteLoader>().slotsGear[2];
			Assert.Equal("OverclockGearReadonly(Clone)", weapon.GetChild(0).name);

			Host.Click("ProfileBack");
			Assert.False(IsOpen(ProfileMenu.Instance));
			Assert.True(IsOpen(RankingMenu.Instance));
		}
	}
}
