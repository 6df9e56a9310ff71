using UnityEngine;

/// <summary>A UI behaviour that keeps its own RectTransform at hand.</summary>
public abstract class RectTransformMonoBehaviour : MonoBehaviour
{
	public RectTransform RectTransform { get; private set; }

	protected virtual void Awake()
	{
		RectTransform = GetComponent<RectTransform>();
	}
}
