using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
	/// <summary>Runs the action on the next frame, through a coroutine of the behaviour.</summary>
	public static Coroutine ActionAfterFrame(this MonoBehaviour behaviour, Action action)
	{
		return behaviour.StartCoroutine(AfterFrame(action));
	}

	static IEnumerator AfterFrame(Action action)
	{
		yield return null;
		action();
	}
}
