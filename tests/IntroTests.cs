/*
 * Drives intro_scene with the host's clock and touch input: the logo fade, the tap prompt, the
 * timed move to menu_scene and the menu ship's flight to the logo. IntroManager is looked up under
 * the shared canvas on each read, and Logged searches the whole host log, which also holds earlier
 * tests' lines.
 */
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.GUI.MainMenu;
using Assets.Scripts.MainMenu;
using Assets.Scripts.PlayerPkg;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class IntroTests : MenuTestBase
	{
		private static IntroManager Intro
		{
			get { return GameScenes.Canvas.GetComponentInChildren<IntroManager>(); }
		}

		private static bool Logged(string line)
		{
			return Host.Log.ToArray().Contains(line);
		}

		[Fact]
		public void TheIntroFadesInATapShowsThePromptASecondTapLoadsTheMenu()
		{
			Host.Start("intro_scene");
			Host.RunSeconds(3f);
			// Three seconds in, the logo is partway through its fade, neither hidden nor fully
			// shown.
			Assert.InRange(Intro.LogoImage.color.a, 0.1f, 0.9f);
			Assert.True(Logged("Playing intro at volume 1"));

			Host.Tap(new Vector2(360, 640));
			Assert.True(Shows(Text("L0366")));
			Host.Tap(new Vector2(360, 640));
			Until(() => MainMenuManager.Instance != null);
			Assert.Equal("menu_scene", Application.loadedLevelName);
			Assert.True(Logged("Playing music_menu at volume 1"));
		}

		[Fact]
		public void WithoutATouchTheMenuLoadsOnceTheLogoAndTheIntroMusicHaveEnded()
		{
			Host.Start("intro_scene");
			// At 11.5 seconds the menu has not loaded and by 13 it has, so the timed change falls
			// between the two.
			Host.RunSeconds(11.5f);
			Assert.Equal("intro_scene", Application.loadedLevelName);
			Host.RunSeconds(1.5f);
			Assert.Equal("menu_scene", Application.loadedLevelName);
		}

		[Fact]
		public void TheMenuShipFliesToTheLogoAndASecondFingerExplodesIt()
		{
			StartToLogo();
			Transform logo = GameObject.FindGameObjectWithTag("MainMenuLogo").transform;
			Assert.True(PlayerMainMenu.Instance.transform.position.y >= logo.position.y - 5f);
			Assert.False(MainMenuButtonsController.Instance.Panel.activeSelf);
			Assert.True(Shows(Text("L0024")));

			Host.Click("HelpOk");
			// The second touch near the top of the screen explodes the ship; after it the menu
			// buttons appear, the double-touch tip is stored as seen and the logo object is
			// removed.
			Host.SecondTouch(new Vector2(360, 192));
			Until(() => MainMenuManager.Instance.GetCurrentTask() is WaitingPlayerSelectMainMenuTask);
			Assert.True(MainMenuButtonsController.Instance.Panel.activeSelf);
			Assert.Equal("False", PlayerPrefs.GetString("show_doubletouch_tip", ""));
			Until(() => GameObject.FindGameObjectWithTag("MainMenuLogo") == null);
		}
	}
}
