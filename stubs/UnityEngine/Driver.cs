// Stand-in for the Unity engine: the host's frame loop (Start, Update, invokes, coroutines, LateUpdate, destroys).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Driver
	{
		internal class PendingInvoke
		{
			public string Method;
			public float Due, Repeat;
		}

		/// <summary>
		/// Frame passes this fixed step to Time.Advance, so time moves the same amount every frame,
		/// whatever the real time taken.
		/// </summary>
		public static float FrameTime = 1f / 30f;
		public static readonly List<string> ScenesAsked = new List<string>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		public static void Frame()
		{
			Time.Advance(FrameTime);
			StartNew();
			ForLive(b => SendTo(b, "Update"));
			foreach (MonoBehaviour b in behaviours.ToArray())
				foreach (PendingInvoke i in b.invokes.ToArray())
				{
					if (i.Due > Time.time || !b.invokes.Contains(i)) continue;
					if (i.Repeat >= 0f) i.Due += Math.Max(i.Repeat, 0.0001f);
					else b.invokes.Remove(i);
					SendTo(b, i.Method);
				}
			StepCoroutines(false);
			ForLive(b => SendTo(b, "LateUpdate"));
			StepCoroutines(true);
			foreach (Object d in toDestroy.ToArray())
			{
				toDestroy.Remove(d);
				DestroyNow(d);
			}
		}

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Frame();
			}
			return done();
		}

		public static void Reset()
		{
			for (int round = 0; round < 10 && objects.Count > 0; round++)
				foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			ScenesAsked.Clear();
			Time.Restart();
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Resources.Prefabs.Clear();
		}

		static void StartNew()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && Live(b))
					{
						b.started = true;
						any = true;
						SendTo(b, "Start");
					}
			}
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void ForLive(Action<MonoBehaviour> act)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b) && b.started) act(b);
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
				foreach (Coroutine c in b.coroutines.ToArray())
					if (c.atEndOfFrame == endOfFrame) c.Step();
				b.coroutines.RemoveAll(c => c.finished);
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c, wasActive);
				go.transform.Detach();
				objects.Remove(go);
				go.transform.destroyed = true;
				go.destroyed = true;
			}
			else if (obj is Component c) DestroyComponent(c, c.gameObject.activeInHierarchy);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				if (wasActive && mb.enabled && mb.awoken) SendTo(mb, "OnDisable");
				if (mb.awoken) SendTo(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		// Calls a message (Awake, Update, a SendMessage name...) by name, private or public; false when there is none.
		internal static bool SendTo(MonoBehaviour target, string name, object arg = null)
		{
			if (target.destroyed) return false;
			try
			{
				// A message returning an IEnumerator starts as a coroutine, for any message, where
				// Unity does this only for some, such as Start.
				if (Call(target, name, arg, out bool found) is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
				return found;
			}
			catch (Exception e)
			{
				LogException(e);
				return true;
			}
		}

		internal static void LogException(Exception e)
		{
			Console.WriteLine("[exception] " + (e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e));
		}

		internal static object Call(object target, string name, object arg, out bool found)
		{
			MethodInfo m = Find(target.GetType(), name);
			found = m != null;
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			return m.Invoke(target, args);
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}
	}
}
