using UnityEngine;
using UnityEngine.EventSystems;

public static class EventSystemExtensions
{
	/// <summary>Whether the pointer (mouse, or any touch) is over a UI object; with an index, only
	/// touch number index (or the mouse when there is no such touch).</summary>
	public static bool IsPointerOverGameObjectCP(this EventSystem eventSystem, int index = -1)
	{
		if (eventSystem == null) return false;
		Touch[] touches = Input.touches;
		if (index >= 0)
			return index < touches.Length ? eventSystem.IsPointerOverGameObject(touches[index].fingerId) : eventSystem.IsPointerOverGameObject();
		foreach (Touch t in touches)
			if (eventSystem.IsPointerOverGameObject(t.fingerId)) return true;
		return eventSystem.IsPointerOverGameObject();
	}
}
