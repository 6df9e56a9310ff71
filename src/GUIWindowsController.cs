using System.Collections.Generic;

/// <summary>
/// The stack of open windows. Push puts a window on top; with rememberCurrent the window below is
/// hidden and opened again when the top one is popped.
/// </summary>
public class GUIWindowsController
{
	static GUIWindowsController instance;
	public static GUIWindowsController Instance
	{
		get { return instance ?? (instance = new GUIWindowsController()); }
	}

	struct Entry { public BaseWindow window; public bool remember; }
	readonly List<Entry> stack = new List<Entry>();

	public void Push(BaseWindow window, bool rememberCurrent)
	{
		stack.RemoveAll(e => e.window == null || e.window == window);
		if (rememberCurrent && stack.Count > 0) stack[stack.Count - 1].window.Hide();
		stack.Add(new Entry { window = window, remember = rememberCurrent });
	}

	public void Pop()
	{
		if (stack.Count == 0) return;
		Entry top = stack[stack.Count - 1];
		stack.RemoveAt(stack.Count - 1);
		if (top.remember && stack.Count > 0 && stack[stack.Count - 1].window != null) stack[stack.Count - 1].window.Open();
	}
}
