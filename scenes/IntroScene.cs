using Assets.Scripts.Core;
using Assets.Scripts.Core.Social;
using Assets.Scripts.FX;
using Assets.Scripts.PlayerPkg;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
	public static partial class GameScenes
	{
		/// <summary>
		/// The splash: the persistent managers first, in the order their Awakes need (GameManager picks the language,
		/// the cloud and the panels come before the Facebook login that uses them), then the fading logo and the touch prompt.
		/// </summary>
		static partial void BuildIntroScene()
		{
			Kit.Obj("GameManager", null, typeof(GameManager));
			Kit.Obj("AwsCloudManager", null, typeof(AwsCloudManager));
			Kit.Obj("InputController", null, typeof(InputController));

			MusicManager music = Kit.Obj("MusicManager", null, typeof(MusicManager)).GetComponent<MusicManager>();
			music.playlist = new[] { Kit.Clip("music_level_1", 90f), Kit.Clip("music_level_2", 90f) };

			GameObject sound = Kit.Obj("SoundManager", null, typeof(SoundManager));
			sound.AddComponent<AudioSource>();

			GameObject fade = Kit.Obj("CameraBlackScreenTransition");
			Animator fadeAnimator = Kit.Animator(fade, new RuntimeAnimatorController().State("CameraHideTransition", "OnFinished", 0.5f), true);
			fade.AddComponent<CameraBlackScreenTransition>().animator = fadeAnimator;

			// The back key's quit question and the prompts of a silent Facebook login need the panels.
			Canvas = Kit.Ui("IntroCanvas").transform;
			BuildPanels(Canvas);
			Kit.Obj("FacebookSocialNetwork", null, typeof(FacebookSocialNetwork));

			BuildFactories();
			BuildEventManager();

			IntroManager intro = Kit.Obj("IntroManager", Canvas, typeof(IntroManager)).GetComponent<IntroManager>();
			intro.IntroAudio = Kit.Clip("intro", 12f);
			intro.BackgroundImage = Kit.Ui("IntroBackground", Canvas).AddComponent<Image>();
			intro.BackgroundImage.color = new Color(1f, 1f, 1f, 0f);
			intro.LogoImage = Kit.Ui("IntroLogo", Canvas).AddComponent<Image>();
			intro.LogoImage.color = new Color(1f, 1f, 1f, 0f);
			intro.TouchAgainText = Kit.Label(Canvas, "TouchAgainText", "L0366");
			intro.TouchAgainText.gameObject.SetActive(false);
		}
	}
}
