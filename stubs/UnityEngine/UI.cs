// Stand-in for the engine's UI system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems) and IMGUI's GUI: values and callbacks, no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		internal abstract List<Delegate> Calls { get; }

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}

		internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Delegate d in Calls)
			{
				Object target = d.Target as Object;
				copy.Calls.Add(target != null && map.TryGetValue(target, out Object mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
			}
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		private readonly List<Delegate> calls = new List<Delegate>();

		internal override List<Delegate> Calls
		{
			get { return calls; }
		}

		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToList())
				call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<Delegate> calls = new List<Delegate>();

		internal override List<Delegate> Calls
		{
			get { return calls; }
		}

		public void AddListener(UnityAction<T0> call)
		{
			calls.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToList())
				call(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
	}

	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color graphicColor = Color.white;

		public virtual Color color
		{
			get { return graphicColor; }
			set { graphicColor = value; }
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string textValue = "";

		public virtual string text
		{
			get { return textValue; }
			set { textValue = value; }
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		/// <summary>
		/// Empty in this stub, whereas Unity resizes the RectTransform to the sprite's pixel size.
		/// </summary>
		public void SetNativeSize()
		{
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		/// <summary>As in the engine: not while a CanvasGroup on it or on a parent is not interactable.</summary>
		internal bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (t.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.interactable))
					return false;
			}
			return interactable;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOnValue;

		public bool isOn
		{
			get { return isOnValue; }
			set
			{
				if (isOnValue == value)
					return;
				isOnValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		public float sliderValue;

		public virtual float value
		{
			get { return sliderValue; }
			set
			{
				// This stub neither clamps nor rounds the value, unlike Unity, which keeps it
				// within minValue and maxValue and rounds it when wholeNumbers is set.
				if (sliderValue == value)
					return;
				sliderValue = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		public int characterLimit;
		public string textValue = "";

		public string text
		{
			get { return textValue; }
			set { textValue = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value; }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public Vector2 normalizedPosition;
		public Vector2 velocity;
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	/// <summary>IMGUI: labels and boxes are kept for the host to read; a button answers true in the frame the host clicked its caption.</summary>
	public static class GUI
	{
		internal static readonly List<string> Shown = new List<string>();
		private static readonly List<string> drawing = new List<string>();
		internal static string clicked;
		private static string clicking;

		internal static void Reset()
		{
			Shown.Clear();
			drawing.Clear();
			clicked = clicking = null;
		}

		internal static void BeginFrame()
		{
			drawing.Clear();
			clicking = clicked;
			clicked = null;
		}

		internal static void EndFrame()
		{
			Shown.Clear();
			Shown.AddRange(drawing);
			clicking = null;
		}

		public static void Label(Rect position, string text)
		{
			drawing.Add(text);
		}

		public static void Box(Rect position, string text)
		{
			drawing.Add(text);
		}

		public static bool Button(Rect position, string text)
		{
			drawing.Add("[" + text + "]");
			if (clicking != text)
				return false;
			clicking = null;
			return true;
		}
	}
}
