// Stands in for the Unity engine: UnityEngine.EventSystems (event system, pointer data, EventTrigger) as plain state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public abstract class BaseRaycaster : UIBehaviour { }
	public class PhysicsRaycaster : BaseRaycaster { }
	public abstract class BaseInputModule : UIBehaviour { }
	public class StandaloneInputModule : BaseInputModule { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem cur;
		// The scene's event system; one is made on first use when the scene has none.
		public static EventSystem current
		{
			get { if (cur == null) cur = new GameObject("EventSystem").AddComponent<EventSystem>(); return cur; }
			set { cur = value; }
		}
		// Whether the pointer is over a UI object: set by the start, which plays the screen.
		public static bool pointerOverUI;
		public bool sendNavigationEvents = true;
		public int pixelDragThreshold = 10;
		public GameObject firstSelectedGameObject;
		GameObject selected;
		public GameObject currentSelectedGameObject { get { return selected; } }
		public bool alreadySelecting { get { return false; } }
		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

		void Awake() { if (cur == null) cur = this; }
		void OnEnable() { cur = this; }

		public bool IsPointerOverGameObject() { return pointerOverUI; }
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
		public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { this.selected = selected; }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
	}

	public class AbstractEventData
	{
		protected bool m_Used;
		public virtual bool used { get { return m_Used; } }
		public virtual void Use() { m_Used = true; }
		public virtual void Reset() { m_Used = false; }
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem system;
		public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
		public GameObject selectedObject { get { return system != null ? system.currentSelectedGameObject : null; } set { if (system != null) system.SetSelectedGameObject(value, this); } }
		public BaseInputModule currentInputModule { get { return system != null ? system.currentInputModule : null; } }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter, pointerPress, rawPointerPress, pointerDrag, lastPress;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
		public List<GameObject> hovered = new List<GameObject>();
		public bool eligibleForClick, useDragThreshold, dragging;
		public int pointerId, clickCount;
		public float clickTime;
		public Vector2 position, delta, pressPosition, scrollDelta;
		public InputButton button;
		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public float distance, index;
		public int depth, sortingLayer, sortingOrder;
		public Vector3 worldPosition, worldNormal;
		public Vector2 screenPosition;
		public bool isValid { get { return module != null && gameObject != null; } }
		public void Clear() { this = default(RaycastResult); }
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();
		[Obsolete] public List<Entry> delegates { get { return triggers; } set { triggers = value; } }

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var e in triggers.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}
		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
		public virtual void OnScroll(PointerEventData eventData) { Execute(EventTriggerType.Scroll, eventData); }
		public virtual void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }
		public virtual void OnDeselect(BaseEventData eventData) { Execute(EventTriggerType.Deselect, eventData); }
		public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }
	}
}
