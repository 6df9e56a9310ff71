using UnityEngine;

namespace UIExtentions
{
	public static class UIExtentions
	{
		/// <summary>
		/// Removes every child at once: they are detached now (childCount is 0 on return) and
		/// destroyed at the end of the frame.
		/// </summary>
		public static void DestroyChildren(this Transform t)
		{
			for (int i = t.childCount - 1; i >= 0; i--)
			{
				Transform child = t.GetChild(i);
				child.SetParent(null, false);
				Object.Destroy(child.gameObject);
			}
		}
	}
}
