/*
 * Shows the outcome of a chosen event option: a localized description plus one generated row per
 * non-zero effect, with icon and colour chosen by sign. Rows are cloned from a template and
 * tracked so that Close can destroy them. Close also resumes the game and invokes the callback
 * given to Show.
 */
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.Event
{
	public class EventResultPanel : MonoBehaviour
	{
		public EventResultPanel_EffectItem ResultEffectItemPrefab;
		public Text DescriptionText;
		/// <summary>
		/// EffectPlusTexts, EffectMinusTexts, SpritePlus and SpriteMinus are indexed by effect
		/// position, so each needs as many entries as an option has effects.
		/// </summary>
		public string[] EffectPlusTexts;
		public string[] EffectMinusTexts;
		public Sprite[] SpritePlus;
		public Sprite[] SpriteMinus;
		public Color ColorPlus;
		public Color ColorMinus;

		private UnityEngine.Events.UnityAction onCloseCallback;

		/// <summary>
		/// Rows created by Show, then destroyed and cleared by Close.
		/// </summary>
		private LinkedList<GameObject> effectItems = new LinkedList<GameObject>();

		public void Show(Environment.Event.EventOption chosenOption, UnityEngine.Events.UnityAction onClose)
		{
			PauseMenuManager.Instance.Pause(false);
			this.onCloseCallback = onClose;
			DescriptionText.text = LangProvider.GetText(chosenOption.resultDescription);

			for (byte i = 0; i < chosenOption.effects.Length; i++)
			{
				// A zero effect produces no row.
				if (chosenOption.effects[i] == 0)
					continue;

				// The clone sits beside the template under the same parent and keeps its local
				// layout.
				GameObject newEffectitem = Instantiate(ResultEffectItemPrefab.gameObject);
				newEffectitem.transform.SetParent(ResultEffectItemPrefab.transform.parent, false);

				Image effectIcon = newEffectitem.GetComponent<EventResultPanel_EffectItem>().effectIcon;
				Text effectText = newEffectitem.GetComponent<EventResultPanel_EffectItem>().effectText;

				if (chosenOption.effects[i] > 0)
				{
					effectIcon.sprite = SpritePlus[i];
					effectIcon.color = ColorPlus;
					effectText.color = ColorPlus;
					// The signed effect value is the format argument, so an effect of 3 at index 1
					// fills EffectPlusTexts[1]'s placeholder with 3.
					effectText.text = string.Format(LangProvider.GetText(EffectPlusTexts[i]), chosenOption.effects[i]);
				}
				else
				{
					effectIcon.sprite = SpriteMinus[i];
					effectText.color = ColorMinus;
					// Negative values keep their sign; an effect of -2 is formatted as -2.
					effectText.text = string.Format(LangProvider.GetText(EffectMinusTexts[i]), chosenOption.effects[i]);
				}
				newEffectitem.SetActive(true);

				effectItems.AddLast(newEffectitem);
			}

			gameObject.SetActive(true);
		}

		public void Close()
		{
			PauseMenuManager.Instance.Resume(true);
			// The callback runs before the rows are removed, and Show must have run first so that
			// it is set.
			onCloseCallback.Invoke();
			gameObject.SetActive(false);
			foreach (GameObject item in effectItems)
			{
				Object.Destroy(item);
			}
			effectItems.Clear();
		}
	}

	public class EventResultPanel_EffectItem : MonoBehaviour
	{

		public Image effectIcon;
		public Text effectText;
	}
}
