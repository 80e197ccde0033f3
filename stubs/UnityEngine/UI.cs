// A stand-in for the Unity engine, written for this project: the UI components (text, image, slider, toggle,
// button) and their events, and the pointer event interfaces. Nothing is drawn; the host reads their state.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_Listeners.Add(call);

		/// <summary>Calls the listeners in the order they were added; a listener's exception is logged and the
		/// others still run, as the engine does.</summary>
		public void Invoke()
		{
			foreach (UnityAction call in m_Listeners.ToArray()) Call(call);
		}

		internal static void Call(UnityAction call)
		{
			try
			{
				call();
			}
			catch (System.Exception e)
			{
				Engine.Exception(e);
			}
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);

		/// <summary>Calls the listeners with the argument, as UnityEvent.Invoke does.</summary>
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_Listeners.ToArray()) UnityEvent.Call(() => call(arg0));
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}

	/// <summary>A value kept within [minValue, maxValue]; a change is sent to onValueChanged.</summary>
	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value;

		public float minValue;
		public float maxValue = 1;
		public RectTransform fillRect;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float value
		{
			get => m_Value;
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
