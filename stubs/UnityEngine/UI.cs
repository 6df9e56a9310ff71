// Stands in for the Unity engine: UnityEngine.UI widgets and layout as plain state (nothing is drawn or laid out).
using System;
using UnityEngine.Events;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public RectOffset() { }
		/// <summary>
		/// The four values are dropped in this stub; Unity keeps them as left, right, top and
		/// bottom.
		/// </summary>
		public RectOffset(int left, int right, int top, int bottom) { }
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		string txt = "";
		public string text { get { return txt; } set { txt = value ?? ""; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		/// <summary>
		/// Does nothing here; Unity makes this object the selected one of the current EventSystem.
		/// </summary>
		public virtual void Select() { }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	// Setting isOn to a new value fires onValueChanged, as a click would.
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
	}

	// The value stays within minValue..maxValue (whole with wholeNumbers); a change fires onValueChanged.
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float min, max = 1f, val;
		bool whole;
		public float minValue { get { return min; } set { min = value; Set(val); } }
		public float maxValue { get { return max; } set { max = value; Set(val); } }
		public bool wholeNumbers { get { return whole; } set { whole = value; Set(val); } }
		public float value { get { return val; } set { Set(value); } }
		void Set(float input)
		{
			float v = Mathf.Clamp(input, min, max);
			if (whole) v = Mathf.Round(v);
			if (v == val) return;
			val = v;
			onValueChanged.Invoke(v);
		}
	}

	// Setting text fires onValueChanged and shows it in textComponent.
	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public Text textComponent;
		string txt = "";
		public string text
		{
			get { return txt; }
			set
			{
				string v = value ?? "";
				if (v == txt) return;
				txt = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
		/// <summary>
		/// Does nothing here; Unity focuses the field so it takes keyboard input.
		/// </summary>
		public void ActivateInputField() { }
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public float verticalNormalizedPosition = 1f;
	}

	public abstract class LayoutGroup : MonoBehaviour
	{
		public RectOffset padding = new RectOffset();
	}
	public class HorizontalLayoutGroup : LayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { }

	public class LayoutElement : MonoBehaviour
	{
		public float preferredHeight = -1f;
	}
}
