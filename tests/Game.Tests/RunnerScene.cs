using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The runner scene as far as a test reaches: each scene object once, inactive, its public fields
// filled with blank objects (texts with 200 blank lines; other arrays 24 long, shorter deeper down).
public class RunnerScene
{
	readonly Dictionary<Type, Component> scene = new Dictionary<Type, Component>();

	static readonly int[] Popups = { 11, 14, 15, 16, 19, 20, 22 };

	// The menu with 24 screens under it, each with its AnimateMenu, the settings on screen 2, the
	// story's three heroes in one class of three steps; the rest inactive, so only the menu runs.
	public Menu Menu()
	{
		Hud hud = Get<Hud>();
		Menu menu = hud.MenuBeh;
		menu.gameObject.AddComponent<Camera>();
		hud.Menu = menu.gameObject;
		hud.IgnoreInputAtStart = false;
		menu.Player.PlayerLight.gameObject.AddComponent<Light>();
		foreach (Pagination p in menu.Paginations)
			foreach (SpriteRenderer page in p.Pages)
				page.gameObject.AddComponent<BoxCollider>();
		foreach (Transform h in menu.MenuMap.Heros)
			h.gameObject.AddComponent<SpriteRenderer>();
		StoryConfig story = menu.MenuMap.Story;
		story.Story1.HeroNames = new[] { "Logan", "Megan", "Sgt" };
		StoryConfig.Step[] steps = new StoryConfig.Step[3];
		for (int i = 0; i < steps.Length; i++)
			steps[i] = new StoryConfig.Step { Misje = new[] { Fill(new StoryConfig.Misja(), 1), Fill(new StoryConfig.Misja(), 1), Fill(new StoryConfig.Misja(), 1) } };
		story.Story1.Klasy = new[] { new StoryConfig.Klasa { Steps = steps } };
		for (int i = 0; i < menu.Screens.Length; i++)
		{
			GameObject screen = new GameObject("Screen" + i);
			screen.transform.parent = menu.transform;
			screen.SetActive(false);
			AnimateMenu anim = screen.AddComponent<AnimateMenu>();
			anim.MenuBeh = menu;
			anim.Popup = Array.IndexOf(Popups, i) >= 0;
			menu.Screens[i] = screen;
		}
		OnScreen<SettingsBeh>(menu, 2);
		return menu;
	}

	// The scene's T shown with screen n.
	public T OnScreen<T>(Menu menu, int n) where T : Component
	{
		T c = Get<T>();
		c.transform.parent = menu.Screens[n].transform;
		c.gameObject.SetActive(true);
		return c;
	}

	// A prefab the host holds for a Resources path; kept inactive, as an asset outside the scene.
	public static GameObject Prefab(string path, params Type[] components)
	{
		GameObject p = new GameObject(path);
		p.SetActive(false);
		foreach (Type t in components) p.AddComponent(t);
		Resources.Prefabs[path] = p;
		return p;
	}

	public static GameObject Child(Component parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public T Get<T>() where T : Component { return (T)Get(typeof(T)); }

	public Component Get(Type t)
	{
		Component c;
		if (!scene.TryGetValue(t, out c))
		{
			GameObject go = new GameObject(t.Name);
			go.SetActive(false);
			scene[t] = c = go.AddComponent(t);
			Fill(c, 0);
		}
		return c;
	}

	public T Fill<T>(T o, int depth)
	{
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.GetValue(o) == null)
				f.SetValue(o, Blank(f.FieldType, depth, false));
		return o;
	}

	object Blank(Type t, int depth, bool element)
	{
		if (t == typeof(string)) return "";
		if (t == typeof(GameObject)) return new GameObject("blank");
		if (t == typeof(Transform)) return new GameObject("blank").transform;
		if (typeof(MonoBehaviour).IsAssignableFrom(t) && !element) return Get(t);
		if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
		{
			GameObject go = new GameObject(t.Name);
			go.SetActive(false);
			Component c = go.AddComponent(t);
			if (c is MonoBehaviour) Fill(c, depth);
			return c;
		}
		if (t.IsArray)
		{
			Type e = t.GetElementType();
			Array a = Array.CreateInstance(e, e == typeof(string) ? 200 : depth == 0 ? 24 : depth < 3 ? 8 : 0);
			for (int i = 0; i < a.Length; i++)
			{
				object v = Blank(e, depth + 1, true);
				if (v != null) a.SetValue(v, i);
			}
			return a;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
		if (t.IsClass && t.IsSerializable && depth < 5 && t.GetConstructor(Type.EmptyTypes) != null)
			return Fill(Activator.CreateInstance(t), depth + 1);
		return null;
	}
}
