/*
 * Creates the help panel and the modal panel under the canvas at run time, each as a root object
 * holding a window child, and fills the fields of their HelpPanel and ModalPanel components with
 * the children made here. MenuKit wraps Kit's label, button and toggle makers and adds a
 * TranslateLabel pointed at the label's own Text. Every button and toggle here is expected to
 * carry its Text as its first child.
 */
using Assets.Scripts.GUI;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes
{
	public static partial class GameScenes
	{
		/// <summary>
		/// The help panel (with its tip animations, in HelpPanelAnimators.AnimatorType order) and the modal panel.
		/// Both start hidden: their Awakes hide the window objects.
		/// </summary>
		static partial void BuildPanels(Transform canvas)
		{
			GameObject help = Kit.Ui("HelpPanel", canvas);
			HelpPanelAnimators animators = help.AddComponent<HelpPanelAnimators>();
			animators.Animators = new[]
			{
				Kit.Prefab("DoubleTouchHelpAnimation", typeof(RectTransform)),
				Kit.Prefab("SlideTouchHelpAnimation", typeof(RectTransform)),
				Kit.Prefab("SupplyHelpAnimation", typeof(RectTransform)),
				Kit.Prefab("PropellantHelpAnimation", typeof(RectTransform)),
				Kit.Prefab("DatapointHelpAnimation", typeof(RectTransform))
			};
			GameObject helpWindow = Kit.Ui("HelpPanelWindow", help.transform, typeof(HelpPanelHideAnimController));
			HelpPanel helpPanel = help.AddComponent<HelpPanel>();
			// The animator controller is built here in code with a ShowAnimation state and a
			// HideAnimation state, the hide state also being given the Desactive name and 0.3.
			helpPanel.panelAnimator = Kit.Animator(helpWindow, new RuntimeAnimatorController().State("ShowAnimation").State("HideAnimation", "Desactive", 0.3f), true);
			helpPanel.helpPanelObject = helpWindow;
			helpPanel.helpPanelAnimators = animators;
			helpPanel.description = Kit.Label(helpWindow.transform, "HelpDescription");
			helpPanel.helpAnimatorPanel = (RectTransform)Kit.Ui("HelpAnimation", helpWindow.transform).transform;
			// Made through MenuKit so its key is translated; no click action is passed.
			helpPanel.buttonOk = MenuKit.Button(helpWindow.transform, "HelpOk", "L0013", null);
			// Child 0 of the button is taken as its Text, as in MenuKit.
			helpPanel.buttonOkText = helpPanel.buttonOk.transform.GetChild(0).GetComponent<Text>();
			helpPanel.showModalAudio = Kit.Clip("show_help");

			GameObject modal = Kit.Ui("ModalPanel", canvas);
			GameObject modalWindow = Kit.Ui("ModalWindow", modal.transform);
			ModalPanel modalPanel = modal.AddComponent<ModalPanel>();
			modalPanel.modalPanelObject = modalWindow;
			modalPanel.question = Kit.Label(modalWindow.transform, "ModalQuestion");
			// Made with Kit rather than MenuKit, so these labels start empty and get no
			// TranslateLabel; their Text components are stored in the fields below.
			modalPanel.button1 = Kit.Button(modalWindow.transform, "ModalButton1", "");
			modalPanel.button2 = Kit.Button(modalWindow.transform, "ModalButton2", "");
			modalPanel.button3 = Kit.Button(modalWindow.transform, "ModalButton3", "");
			modalPanel.toggle = Kit.Toggle(modalWindow.transform, "ModalToggle", "");
			modalPanel.button1Text = modalPanel.button1.transform.GetChild(0).GetComponent<Text>();
			modalPanel.button2Text = modalPanel.button2.transform.GetChild(0).GetComponent<Text>();
			modalPanel.button3Text = modalPanel.button3.transform.GetChild(0).GetComponent<Text>();
			modalPanel.toggleText = modalPanel.toggle.transform.GetChild(0).GetComponent<Text>();
			modalPanel.showModalAudio = Kit.Clip("show_modal");
		}
	}

	/// <summary>Labels and buttons whose text is a language key, translated by TranslateLabel when first shown.</summary>
	internal static class MenuKit
	{
		internal static Text Label(Transform parent, string name, string key)
		{
			Text label = Kit.Label(parent, name, key);
			// The label is both the host of the TranslateLabel and the Text it translates.
			label.gameObject.AddComponent<TranslateLabel>().textToTranslate = label;
			return label;
		}

		internal static Button Button(Transform parent, string name, string key, UnityAction onClick)
		{
			Button button = Kit.Button(parent, name, key, onClick);
			// If the first child has no Text, label is null and the next line throws a
			// NullReferenceException.
			Text label = button.transform.GetChild(0).GetComponent<Text>();
			label.gameObject.AddComponent<TranslateLabel>().textToTranslate = label;
			return button;
		}

		internal static Toggle Toggle(Transform parent, string name, string key)
		{
			Toggle toggle = Kit.Toggle(parent, name, key);
			Text label = toggle.transform.GetChild(0).GetComponent<Text>();
			label.gameObject.AddComponent<TranslateLabel>().textToTranslate = label;
			return toggle;
		}
	}
}
