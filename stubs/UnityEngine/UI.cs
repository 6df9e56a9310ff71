// Stands in for the Unity engine: UnityEngine.UI widgets as plain state (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Font : Object
	{
		public Material material;
		public int fontSize;
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		public bool overrideSorting, pixelPerfect;
		public float scaleFactor = 1f, planeDistance = 100f;
		public Camera worldCamera;
		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas { get { var p = transform.parent != null ? transform.parent.GetComponentInParent<Canvas>() : null; return p != null ? p.rootCanvas : this; } }
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual Texture mainTexture { get { return null; } }
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a); }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
		public void SetAllDirty() { }
		public void SetVerticesDirty() { }
		public void SetMaterialDirty() { }
		public void SetNativeSize() { }
	}

	public class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Text : MaskableGraphic
	{
		string txt = "";
		public virtual string text { get { return txt; } set { txt = value ?? ""; } }
		public Font font;
		public int fontSize = 14, resizeTextMinSize = 10, resizeTextMaxSize = 40;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool supportRichText = true, resizeTextForBestFit, alignByGeometry;
		public float lineSpacing = 1f;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		// Without a font engine: a rough size from the character count and the font size.
		public float preferredWidth { get { return txt.Length * fontSize * 0.5f; } }
		public float preferredHeight { get { return (txt.Split('\n').Length) * fontSize * lineSpacing; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public enum OriginHorizontal { Left, Right }
		public enum OriginVertical { Bottom, Top }
		public enum Origin360 { Bottom, Right, Top, Left }
		public Sprite sprite, overrideSprite;
		public Type type;
		public FillMethod fillMethod = FillMethod.Radial360;
		public int fillOrigin;
		public bool fillClockwise = true, preserveAspect, fillCenter = true;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		public float alphaHitTestMinimumThreshold;
		public override Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
		public override Texture mainTexture { get { return texture; } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white, disabledColor = Color.white, colorMultiplier = 1f, fadeDuration = 0.1f }; } }
	}

	[Serializable]
	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode;
		public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
		public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public bool interactable = true;
		public Graphic targetGraphic;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public Navigation navigation = Navigation.defaultNavigation;
		public Transition transition = Transition.ColorTint;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		// Like Unity: its own flag, and no enclosing CanvasGroup that blocks interaction.
		public bool IsInteractable()
		{
			if (!interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled) { if (!g.interactable) return false; if (g.ignoreParentGroups) break; }
			}
			return true;
		}
		public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		// What a pointer click does: only an active, interactable button fires.
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && IsInteractable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public enum ToggleTransition { None, Fade }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		public ToggleTransition toggleTransition = ToggleTransition.Fade;
		ToggleGroup grp;
		bool on;
		public ToggleGroup group { get { return grp; } set { if (grp != null) grp.UnregisterToggle(this); grp = value; if (grp != null) { grp.RegisterToggle(this); if (on) grp.NotifyToggleOn(this); } } }
		public bool isOn { get { return on; } set { Set(value, true); } }
		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
		void Set(bool value, bool notify)
		{
			if (on == value) return;
			if (!value && grp != null && !grp.allowSwitchOff && grp.IsOnlyOn(this)) return;
			on = value;
			if (on && grp != null) grp.NotifyToggleOn(this, notify);
			if (notify) onValueChanged.Invoke(on);
		}
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && IsInteractable()) isOn = !isOn; }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		readonly List<Toggle> toggles = new List<Toggle>();
		public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
		public void UnregisterToggle(Toggle t) { toggles.Remove(t); }
		internal bool IsOnlyOn(Toggle t) { foreach (var o in toggles) if (o != t && o.isOn) return false; return true; }
		public void NotifyToggleOn(Toggle t, bool sendCallback = true)
		{
			foreach (var o in toggles.ToArray())
				if (o != t) { if (sendCallback) o.isOn = false; else o.SetIsOnWithoutNotify(false); }
		}
		public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return toggles.FindAll(t => t.isOn); }
		public void SetAllTogglesOff(bool sendCallback = true)
		{
			bool keep = allowSwitchOff; allowSwitchOff = true;
			foreach (var t in toggles.ToArray()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			allowSwitchOff = keep;
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		public SliderEvent onValueChanged = new SliderEvent();
		public RectTransform fillRect, handleRect;
		public Direction direction;
		float min, max = 1f, val;
		bool whole;
		public float minValue { get { return min; } set { min = value; Set(val, true); } }
		public float maxValue { get { return max; } set { max = value; Set(val, true); } }
		public bool wholeNumbers { get { return whole; } set { whole = value; Set(val, true); } }
		public float value { get { return whole ? Mathf.Round(val) : val; } set { Set(value, true); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(min, max) ? 0f : Mathf.InverseLerp(min, max, value); }
			set { this.value = Mathf.Lerp(min, max, value); }
		}
		public void SetValueWithoutNotify(float input) { Set(input, false); }
		void Set(float input, bool notify)
		{
			float v = Mathf.Clamp(input, Mathf.Min(min, max), Mathf.Max(min, max));
			if (whole) v = Mathf.Round(v);
			if (v == val) return;
			val = v;
			if (notify) onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		public ScrollEvent onValueChanged = new ScrollEvent();
		public RectTransform handleRect;
		public Direction direction;
		public int numberOfSteps;
		float val, sz = 0.2f;
		public float size { get { return sz; } set { sz = Mathf.Clamp01(value); } }
		public float value { get { return val; } set { float v = Mathf.Clamp01(value); if (v == val) return; val = v; onValueChanged.Invoke(v); } }
		public void SetValueWithoutNotify(float input) { val = Mathf.Clamp01(input); }
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public Graphic placeholder;
		public Text textComponent;
		public ContentType contentType;
		public LineType lineType;
		public bool readOnly;
		public int characterLimit, caretPosition, selectionAnchorPosition, selectionFocusPosition;
		bool focused;
		string txt = "";
		public bool isFocused { get { return focused; } }
		public string text { get { return txt; } set { Set(value, true); } }
		public void SetTextWithoutNotify(string input) { Set(input, false); }
		void Set(string input, bool notify)
		{
			string v = input ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == txt) return;
			txt = v;
			if (textComponent != null) textComponent.text = v;
			if (placeholder != null) placeholder.enabled = v.Length == 0;
			if (notify) onValueChanged.Invoke(v);
		}
		public void ActivateInputField() { focused = true; }
		// Leaving the field ends the edit, as a user's Enter or a click elsewhere would.
		public void DeactivateInputField() { if (!focused) return; focused = false; onEndEdit.Invoke(txt); }
		public override void Select() { base.Select(); focused = true; }
	}

	public class Dropdown : Selectable
	{
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string text) { this.text = text; } }
		public DropdownEvent onValueChanged = new DropdownEvent();
		public List<OptionData> options = new List<OptionData>();
		public Text captionText, itemText;
		int val;
		public int value { get { return val; } set { int v = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1)); if (v == val) return; val = v; RefreshShownValue(); onValueChanged.Invoke(v); } }
		public void SetValueWithoutNotify(int input) { val = input; RefreshShownValue(); }
		public void AddOptions(List<string> list) { foreach (var s in list) options.Add(new OptionData(s)); }
		public void ClearOptions() { options.Clear(); val = 0; }
		public void RefreshShownValue() { if (captionText != null) captionText.text = val < options.Count ? options[val].text : ""; }
	}

	public class ScrollRect : UIBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public MovementType movementType = MovementType.Elastic;
		public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1f;
		public Scrollbar horizontalScrollbar, verticalScrollbar;
		public ScrollbarVisibility horizontalScrollbarVisibility, verticalScrollbarVisibility;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		public Vector2 velocity;
		Vector2 pos = new Vector2(0f, 1f);
		public Vector2 normalizedPosition { get { return pos; } set { SetPos(value); } }
		public float horizontalNormalizedPosition { get { return pos.x; } set { SetPos(new Vector2(value, pos.y)); } }
		public float verticalNormalizedPosition { get { return pos.y; } set { SetPos(new Vector2(pos.x, value)); } }
		void SetPos(Vector2 v)
		{
			if (v == pos) return;
			pos = v;
			if (horizontalScrollbar != null) horizontalScrollbar.SetValueWithoutNotify(v.x);
			if (verticalScrollbar != null) verticalScrollbar.SetValueWithoutNotify(v.y);
			onValueChanged.Invoke(v);
		}
		public void StopMovement() { velocity = Vector2.zero; }
	}

	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class RectMask2D : UIBehaviour { }

	public abstract class BaseMeshEffect : UIBehaviour { }
	public class Shadow : BaseMeshEffect
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
		public bool useGraphicAlpha = true;
	}
	public class Outline : Shadow { }

	public class GraphicRaycaster : BaseRaycaster
	{
		public bool ignoreReversedGraphics = true;
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
		public ScaleMode uiScaleMode;
		public ScreenMatchMode screenMatchMode;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public float matchWidthOrHeight, scaleFactor = 1f, referencePixelsPerUnit = 100f;
	}
}
