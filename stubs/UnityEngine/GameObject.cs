// Stand-in for the Unity engine: GameObject, its components, active state, find and clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeSelfValue = true;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			if (inScene) Driver.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			List<GameObject> tree = transform.Tree();
			List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
			activeSelfValue = value;
			for (int i = 0; i < tree.Count; i++)
				if (before[i] != tree[i].activeInHierarchy) tree[i].ActiveChanged(!before[i]);
		}

		internal void ActiveChanged(bool nowActive)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (nowActive)
				{
					mb.AwakeOnce();
					if (mb.enabled && activeInHierarchy) Driver.SendTo(mb, "OnEnable");
				}
				else if (mb.awoken)
				{
					mb.StopAllCoroutines();
					if (mb.enabled) Driver.SendTo(mb, "OnDisable");
				}
			}
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			return AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null));
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Driver.RegisterBehaviour(mb);
				if (activeInHierarchy)
				{
					mb.AwakeOnce();
					if (mb.enabled && activeInHierarchy && !mb.destroyed) Driver.SendTo(mb, "OnEnable");
				}
			}
		}

		internal Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && Driver.SendTo(mb, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws; otherwise the
			// first active match in creation order wins.
			return Driver.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Instantiate: copies the tree and its components' fields, pointing references inside the tree at the copies.
		internal GameObject Clone(Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c && !(c is Transform)) CopyFields(pair.Key, c, map);
			copy.name = name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (GameObject g in copy.transform.Tree())
				if (g.activeInHierarchy) g.ActiveChanged(true);
			return copy;
		}

		GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(name, true);
			copy.activeSelfValue = false;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.tag = tag;
			copy.layer = layer;
			copy.transform.CopyLocal(transform, parent);
			foreach (Component c in components.Skip(1))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour mb) Driver.RegisterBehaviour(mb);
				map[c] = cc;
			}
			foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform, map);
			copy.activeSelfValue = activeSelfValue;
			return copy;
		}

		// Engine parts copy every field; the game's scripts copy what Unity serializes (public fields), deeply.
		static void CopyFields(Object from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Object).Assembly) f.SetValue(to, f.GetValue(from));
					else if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map, 0));
			if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
		}

		static bool Serialized(FieldInfo f)
		{
			// Private fields marked SerializeField are not copied here, while Unity's Instantiate
			// copies them.
			return f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
		}

		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			// Past depth 7 a value is shared with the original, not copied.
			if (value == null || value is string || value.GetType().IsValueType || depth > 7) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
				return b;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map, depth + 1));
				return copy;
			}
			// An instance of a class without Serializable is shared between original and copy;
			// Unity does not copy such a field at all.
			if (!value.GetType().IsDefined(typeof(SerializableAttribute), false)) return value;
			object clone = value.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(value.GetType())
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
			for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(clone, Remap(f.GetValue(value), map, depth + 1));
			return clone;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
