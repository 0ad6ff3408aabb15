// Stand-in for the Unity engine: MonoBehaviour with Invoke and coroutines, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Records Invoke requests and running coroutines in per-behaviour lists. StartCoroutine runs a
	/// routine up to its first yield at once, and Coroutine.Step resumes it once its wait is over.
	/// Unlike Unity, where StopAllCoroutines is public, it is internal here. AsyncOperation always
	/// reports done with progress 1, while Unity's isDone stays false until the operation finishes.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Driver.PendingInvoke> invokes = new List<Driver.PendingInvoke>();

		internal void AwakeOnce()
		{
			if (awoken) return;
			awoken = true;
			Driver.SendTo(this, "Awake");
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Driver.PendingInvoke { Method = methodName, Due = Time.time + time, Repeat = repeatRate });
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.Method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Exists(i => i.Method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(routine);
			coroutines.Add(c);
			c.Step();
			if (c.finished) coroutines.Remove(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Driver.Call(this, methodName, null, out _)); }
		internal void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.finished = true;
			coroutines.Clear();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished, atEndOfFrame;
		Func<bool> waiting;

		internal Coroutine(IEnumerator routine)
		{
			if (routine != null) stack.Push(routine);
			else finished = true;
		}

		// Runs the routine to its next yield if what it waits for is over.
		internal void Step()
		{
			if (finished || (waiting != null && !waiting())) return;
			waiting = null;
			atEndOfFrame = false;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Driver.LogException(e); break; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				int frame = Time.frameCount;
				if (y is WaitForSeconds w) { float until = Time.time + w.seconds; waiting = () => Time.time >= until; }
				else if (y is WaitForEndOfFrame) { atEndOfFrame = true; waiting = () => true; }
				else if (y is Coroutine c) waiting = () => c.finished;
				else if (y is AsyncOperation op) waiting = () => op.isDone;
				else if (y is WWW www) waiting = () => Time.frameCount > frame && www.WaitDone();
				else waiting = () => Time.frameCount > frame;
				return;
			}
			finished = true;
		}
	}
}
