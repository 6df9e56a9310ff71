// Stands in for the Unity engine: UnityEngine.Events (UnityEvent with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> calls = new List<Delegate>();
		public void RemoveAllListeners() { calls.Clear(); }
		public int GetPersistentEventCount() { return 0; }
		public int ListenerCount { get { return calls.Count; } }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void Invoke() { foreach (UnityAction d in calls.ToArray()) d(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in calls.ToArray()) d(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> d in calls.ToArray()) d(arg0, arg1); }
	}
}
