using Assets.Scripts.Environment;
using UnityEngine;

namespace Scenes
{
	public static partial class GameScenes
	{
		/// <summary>
		/// EventManager with its story events as children, a root object that keeps itself across scenes.
		/// Each event takes six keys from its first one on: title, description, option A, its result,
		/// option B, its result. Effects: max health, shield, propellant, shots, then data points.
		/// </summary>
		static partial void BuildEventManager()
		{
			GameObject root = Kit.Obj("EventManager");
			root.AddComponent<EventManager>().events = new[]
			{
				StoryEvent(root.transform, "DerelictShip", 334, new sbyte[] { -1, 1, 0, 0, 0 }, new sbyte[] { 0, 0, 0, 0, 50 }),
				StoryEvent(root.transform, "SpaceMerchant", 340, new sbyte[] { 0, 0, 1, -1, 0 }, new sbyte[] { 0, 0, 0, 0, 20 }),
				StoryEvent(root.transform, "IonStorm", 346, new sbyte[] { 0, -1, 0, 1, 0 }, new sbyte[] { 1, 0, -1, 0, 0 })
			};
		}

		private static Assets.Scripts.Environment.Event StoryEvent(Transform parent, string name, int key, sbyte[] effectsA, sbyte[] effectsB)
		{
			Assets.Scripts.Environment.Event e = Kit.Obj(name, parent).AddComponent<Assets.Scripts.Environment.Event>();
			e.title = "L0" + key;
			e.description = "L0" + (key + 1);
			e.optionA = new Assets.Scripts.Environment.Event.EventOption { description = "L0" + (key + 2), resultDescription = "L0" + (key + 3), effects = effectsA };
			e.optionB = new Assets.Scripts.Environment.Event.EventOption { description = "L0" + (key + 4), resultDescription = "L0" + (key + 5), effects = effectsB };
			return e;
		}
	}
}
