using UnityEngine;

/// <summary>A window that GUIWindowsController stacks: windowBody is the part shown and hidden.</summary>
public abstract class BaseWindow : MonoBehaviour
{
	public GameObject windowBody;

	public virtual void Open()
	{
		windowBody.SetActive(true);
	}

	public virtual void Hide()
	{
		windowBody.SetActive(false);
	}

	public abstract void Close();
}
