// Stands in for the Unity engine: UnityEngine.EventSystems (the event system, EventTrigger) as plain state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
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
		void OnEnable() { cur = this; }
		public bool IsPointerOverGameObject() { return pointerOverUI; }
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

	// Runs the entries of the pointer event it is told of.
	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var e in triggers.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}
}
