using UnityEngine;

/// <summary>A behaviour with one instance in the scene, reached as Instance once it has woken.</summary>
public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		Instance = (T)this;
	}

	protected virtual void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}
}
