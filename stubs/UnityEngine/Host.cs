// Host hooks of the engine stand-in, beyond the engine's API: scenes, the frame loop, prefabs, input and what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes.RemoveAll(s => s.Key == name);
			Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Clears every object and loads the scene, as a fresh start of the game.</summary>
		public static void Start(string scene)
		{
			Engine.Reset();
			PlayerPrefs.Forget();
			Engine.LoadScene(scene);
		}

		/// <summary>Objects made inside get Awake and OnEnable only once all are made, as in a scene load.</summary>
		public static void Build(Action build)
		{
			Engine.Build(build);
		}

		/// <summary>A prefab: an object that takes no messages and that no lookup finds until it is instantiated.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = null;
			Engine.Build(() =>
			{
				go = new GameObject(name, components.Where(t => typeof(Transform).IsAssignableFrom(t)).ToArray());
				go.isPrefab = true;
				foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
					go.AddComponent(t);
			});
			return go;
		}

		public static bool Quitted
		{
			get { return Engine.quit; }
		}

		public static IReadOnlyList<string> Log
		{
			get { return Debug.Lines; }
		}

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames && !Engine.quit; i++)
				Engine.Frame();
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames(Mathf.CeilToInt(seconds / Engine.FrameTime));
		}

		/// <summary>One frame with these touches on the screen.</summary>
		public static void Frame(params Touch[] touches)
		{
			Input.SetTouches(touches);
			Engine.Frame();
		}

		public static void Tap(Vector2 screen)
		{
			Frame(new Touch(0, screen, TouchPhase.Began));
			Frame(new Touch(0, screen, TouchPhase.Ended));
		}

		public static void Drag(Vector2 from, Vector2 to, int steps = 10)
		{
			Frame(new Touch(0, from, TouchPhase.Began));
			for (int i = 1; i <= steps; i++)
				Frame(new Touch(0, Vector2.Lerp(from, to, (float)i / steps), TouchPhase.Moved));
			Frame(new Touch(0, to, TouchPhase.Ended));
		}

		/// <summary>A second finger taps while the first one rests at the same point.</summary>
		public static void SecondTouch(Vector2 screen)
		{
			Frame(new Touch(0, screen, TouchPhase.Began));
			Frame(new Touch(0, screen, TouchPhase.Stationary), new Touch(1, screen, TouchPhase.Began));
			Frame(new Touch(0, screen, TouchPhase.Stationary), new Touch(1, screen, TouchPhase.Ended));
			Frame(new Touch(0, screen, TouchPhase.Ended));
		}

		public static void BackKey()
		{
			Input.PressKey(KeyCode.Escape);
			Engine.Frame();
		}

		private static bool Matches(GameObject go, string target)
		{
			return string.Equals(go.name, target, StringComparison.OrdinalIgnoreCase)
				|| go.GetComponentsInChildren<Text>().Any(t => string.Equals(t.text?.Trim(), target, StringComparison.OrdinalIgnoreCase));
		}

		private static T Find<T>(string target) where T : Component
		{
			List<T> live = Engine.Live<T>().ToList();
			return live.FirstOrDefault(c => string.Equals(c.gameObject.name, target, StringComparison.OrdinalIgnoreCase))
				?? live.FirstOrDefault(c => Matches(c.gameObject, target));
		}

		/// <summary>Clicks a button, toggle, list row (pointer click handler) or IMGUI button, by object name or caption.</summary>
		public static bool Click(string target)
		{
			Engine.RunStarts();
			Button button = Find<Button>(target);
			Toggle toggle = Find<Toggle>(target);
			MonoBehaviour row = Engine.Live<MonoBehaviour>().FirstOrDefault(c => c is IPointerClickHandler && Matches(c.gameObject, target));
			if (button != null && button.IsInteractable() && button.isActiveAndEnabled)
				button.onClick.Invoke();
			else if (toggle != null && toggle.IsInteractable() && toggle.isActiveAndEnabled)
				toggle.isOn = !toggle.isOn;
			else if (row != null)
				((IPointerClickHandler)row).OnPointerClick(new PointerEventData());
			else if (GUI.Shown.Contains("[" + target + "]"))
				GUI.clicked = target;
			else
				return false;
			Engine.Frame();
			return true;
		}

		/// <summary>Sets a slider's value or an input field's text.</summary>
		public static bool Set(string target, string value)
		{
			Engine.RunStarts();
			Slider slider = Find<Slider>(target);
			InputField field = Find<InputField>(target);
			if (slider != null && slider.IsInteractable())
				slider.value = float.Parse(value, CultureInfo.InvariantCulture);
			else if (field != null && field.IsInteractable())
				field.text = value;
			else
				return false;
			Engine.Frame();
			return true;
		}

		/// <summary>The texts on screen: active UI texts and input fields, then the IMGUI labels and buttons of the last frame.</summary>
		public static List<string> Texts()
		{
			List<string> texts = Engine.Live<Text>().Select(t => t.text)
				.Concat(Engine.Live<InputField>().Select(f => f.text))
				.Where(t => !string.IsNullOrWhiteSpace(t)).ToList();
			texts.AddRange(GUI.Shown);
			return texts;
		}
	}
}
