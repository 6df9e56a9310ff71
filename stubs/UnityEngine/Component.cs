// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, enabledCalled;
		internal int order;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		bool en = true;
		public bool enabled
		{
			get { return en; }
			set { if (en == value) return; en = value; UnityPlayer.EnabledChanged(this); }
		}
		internal bool enabledQuiet { set { en = value; } }
		public bool isActiveAndEnabled { get { return en && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<UnityPlayer.Invocation> invokes = new List<UnityPlayer.Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine) { return UnityPlayer.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = UnityPlayer.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = UnityPlayer.Call(this, m, value) as IEnumerator;
			return r == null ? null : UnityPlayer.StartRoutine(this, r, methodName);
		}
		public void StopAllCoroutines() { foreach (var c in coroutines) c.Stopped = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new UnityPlayer.Invocation { Method = methodName, At = Time.time + time, Rate = repeatRate });
			UnityPlayer.Invoking(this);
		}
	}
}
