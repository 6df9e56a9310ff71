// Stands in for the Unity engine: UnityEngine.EventSystems (the event system, EventTrigger) as plain state.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem cur;
		// The scene's event system; one is made on first use when the scene has none.
		public static EventSystem current
		{
			get { if (cur == null) cur = new GameObject("EventSystem").AddComponent<EventSystem>(); return cur; }
		}
		// Whether the pointer is over a UI object: set by the start, which plays the screen.
		public static bool pointerOverUI;
		void OnEnable() { cur = this; }
		public bool IsPointerOverGameObject() { return pointerOverUI; }
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
	}

	public class PointerEventData { }

	// No entries are ever added: a pointer event it is told of runs nothing.
	public class EventTrigger : MonoBehaviour
	{
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerClick(PointerEventData eventData) { }
	}
}
