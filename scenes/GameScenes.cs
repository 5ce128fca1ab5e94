using UnityEngine;

namespace Scenes
{
	/// <summary>
	/// The three scenes that GameManager names, built in code. Each part of a scene is built by the file that
	/// holds it; objects that several parts share are kept in the fields below while a scene is built.
	/// </summary>
	public static partial class GameScenes
	{
		internal static Transform Canvas;

		internal static GameObject PlayerObject;

		public static void Register()
		{
			Host.RegisterScene("intro_scene", () => BuildIntroScene());
			Host.RegisterScene("menu_scene", () => BuildMenuScene());
			Host.RegisterScene("main_scene", () => BuildMainScene());
		}

		static partial void BuildIntroScene();

		static partial void BuildMenuScene();

		static partial void BuildMainScene();

		static partial void BuildFactories();

		static partial void BuildEventManager();

		static partial void BuildPanels(Transform canvas);

		static partial void BuildPlayer();

		static partial void BuildChunkLoader();

		static partial void AddPickupPrefabs(System.Collections.Generic.List<GameObject> prefabs);

		static partial void AddAttractorPrefab(System.Collections.Generic.List<GameObject> prefabs);
	}
}
