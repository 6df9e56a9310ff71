// Stands in for the Unity engine: coroutine yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal MonoBehaviour Owner;
		internal bool Stopped, Done;
		internal object Wait;
		internal int LastStep = -1;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		internal void Finish() { done = true; }
	}
}
