// Stand-in for the Unity engine (coroutines): run to the first yield at once, then resumed by the frame
// loop after Update (null, WaitForSeconds, nested IEnumerator, Coroutine, AsyncOperation) or at the end
// of the frame (WaitForEndOfFrame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal string sceneName;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		float resumeAt;
		object waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready(bool atEndOfFrame)
		{
			if (done || endOfFrame != atEndOfFrame || Time.time < resumeAt)
				return false;
			if (waitFor is Coroutine c)
				return c.done;
			if (waitFor is AsyncOperation op)
				return op.isDone;
			return true;
		}

		internal void Step()
		{
			endOfFrame = false;
			waitFor = null;
			resumeAt = 0f;
			while (!done && stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (System.Exception e) {
					Debug.LogException(e);
					done = true;
					return;
				}
				if (!more) {
					stack.Pop();
					continue;
				}
				if (top is CustomYieldInstruction)
					return;
				object y = top.Current;
				if (y is WaitForSeconds w)
					resumeAt = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame)
					endOfFrame = true;
				else if (y is IEnumerator nested) {
					stack.Push(nested);
					if (nested is CustomYieldInstruction)
						return;
					continue;
				} else
					waitFor = y;
				return;
			}
			done = true;
		}
	}
}
