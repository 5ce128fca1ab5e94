/*
 * Small constructors that the scene builders use. Obj and Ui make a named GameObject (Ui with a
 * RectTransform), parent it when a parent is given and add each listed component in order; Prefab
 * passes straight to Host.Prefab. Label, Button and Toggle build on Ui, and each caption is a
 * child Text named name + "Text".
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes
{
	/// <summary>Small builders the scenes share: objects, UI widgets, blank art and sounds.</summary>
	internal static class Kit
	{
		internal static GameObject Obj(string name, Transform parent = null, params Type[] components)
		{
			GameObject go = new GameObject(name);
			// With worldPositionStays false the new object keeps its zero local position, so it
			// sits at its parent's origin.
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}

		internal static GameObject Ui(string name, Transform parent = null, params Type[] components)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null)
				go.transform.SetParent(parent, false);
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}

		internal static GameObject Prefab(string name, params Type[] components)
		{
			return Host.Prefab(name, components);
		}

		internal static Text Label(Transform parent, string name, string text = "")
		{
			Text label = Ui(name, parent).AddComponent<Text>();
			label.text = text;
			return label;
		}

		internal static Button Button(Transform parent, string name, string caption, UnityAction onClick = null)
		{
			Button button = Ui(name, parent).AddComponent<Button>();
			Label(button.transform, name + "Text", caption);
			if (onClick != null)
				button.onClick.AddListener(onClick);
			return button;
		}

		internal static Toggle Toggle(Transform parent, string name, string caption)
		{
			Toggle toggle = Ui(name, parent).AddComponent<Toggle>();
			Label(toggle.transform, name + "Text", caption);
			return toggle;
		}

		internal static Animator Animator(GameObject go, RuntimeAnimatorController controller, bool unscaled = false)
		{
			Animator animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			// Unscaled animators keep running when Time.timeScale is lowered or set to zero.
			animator.updateMode = unscaled ? AnimatorUpdateMode.UnscaledTime : AnimatorUpdateMode.Normal;
			return animator;
		}

		internal static AudioClip Clip(string name, float seconds = 0.5f)
		{
			// The clip is mono at 1000 samples a second, so the sample count equals the length in
			// milliseconds: 0.5 s gives 500 samples and 90 s gives 90000.
			return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
		}

		internal static Sprite Sprite(string name)
		{
			return new Sprite { name = name };
		}
	}

	/// <summary>A state's action on entering it, for a clip that changes what is on screen (brings a panel in or out).</summary>
	internal class StateAction : StateMachineBehaviour
	{
		private readonly Action action;

		/// <summary>
		/// The action is fixed at construction and runs on every entry to the state.
		/// </summary>
		internal StateAction(Action action)
		{
			this.action = action;
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			action();
		}
	}
}
