// Stands in for the Unity engine: coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal MonoBehaviour Owner;
		internal IEnumerator Root;
		internal string MethodName;
		internal bool Stopped, Done;
		internal object Wait;
		internal float ResumeAt;
		internal int LastStep = -1;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float Seconds;
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until = -1f;
		public float waitTime { get; set; }
		public override bool keepWaiting
		{
			get
			{
				if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < until) return true;
				until = -1f; return false;
			}
		}
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> pred;
		public override bool keepWaiting { get { return !pred(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> pred;
		public override bool keepWaiting { get { return pred(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal Action onActivate;
		bool allow = true;
		public bool isDone { get { return done; } }
		public bool allowSceneActivation { get { return allow; } set { allow = value; } }
		public event Action<AsyncOperation> completed;
		internal void Finish() { done = true; if (completed != null) completed(this); }
	}
}
