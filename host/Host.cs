using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// The start: plays Unity's part for this game. Registers the scenes and prefabs, loads scene 0, runs
// frames, turns console commands into input and prints the screen as text.
public static class Host
{
	const int SETTLE_FRAMES = 10;
	static readonly Assembly game = typeof(GlobalInf).Assembly;

	public static void Register()
	{
		LoaderScene.Register();
		MenuScene.Register();
		RaceScene.Register();
	}

	// Loads scene 0 on a fresh engine and runs frames until the title (scene 1) is up.
	public static void Start(string prefsPath)
	{
		Engine.Reset();
		PlayerPrefs.path = prefsPath;
		Register();
		Application.LoadLevel(0);
		for (int i = 0; i < 30 * 30 && Application.loadedLevel != 1; i++)
			Engine.Step();
		Settle();
	}

	static void Settle()
	{
		for (int i = 0; i < SETTLE_FRAMES; i++)
			Engine.Step();
	}

	static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode> {
		{"a", KeyCode.JoystickButton0}, {"b", KeyCode.JoystickButton1}, {"lb", KeyCode.JoystickButton4},
		{"rb", KeyCode.JoystickButton5}, {"esc", KeyCode.Escape}};

	// Runs one command; false once the game has quit or the command is `quit`.
	public static bool Do(string command)
	{
		string[] w = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		KeyCode key;
		switch (w[0])
		{
			case "quit":
				return false;
			case "up": case "down": case "left": case "right":
				string axis = w[0] == "up" || w[0] == "down" ? "Vertical" : "Horizontal";
				// a gamepad's Y axis reads negative when pushed up, as JoyStickCtlMenu expects
				Input.SetAxis(axis, w[0] == "down" || w[0] == "right" ? 1f : -1f);
				Engine.Step();
				Input.SetAxis(axis, 0f);
				break;
			case "click":
				if (w.Length == 3)
					Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
				Input.SetMouseButton(0, true);
				Engine.Step();
				// a slider held under the pointer follows it from the frame after the press
				if (w.Length == 3)
					Engine.Step();
				Input.SetMouseButton(0, false);
				break;
			case "hold":
				key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				Input.SetKey(key, true);
				Engine.Run(Number(w[2]));
				Input.SetKey(key, false);
				break;
			case "wait":
				Engine.Run(Number(w[1]));
				return !Application.quitRequested;
			default:
				if (!buttons.TryGetValue(w[0], out key))
					throw new ArgumentException("unknown command: " + command);
				Input.SetKey(key, true);
				Engine.Step();
				Input.SetKey(key, false);
				break;
		}
		Settle();
		return !Application.quitRequested;
	}

	static float Number(string s)
	{
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	// The screen as text: the scene, the focused button and each active GUIText.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene ").Append(Application.loadedLevel).Append('\n');
		foreach (JoyStickCtlMenu joy in UnityEngine.Object.FindObjectsOfType(typeof(JoyStickCtlMenu)))
			sb.Append("focus: ").Append(joy.curBtn != null ? joy.curBtn.name : "-").Append('\n');
		foreach (GameObject go in Engine.SceneObjects)
		{
			GUIText t = go.activeInHierarchy ? go.GetComponent<GUIText>() : null;
			if (t != null && t.enabled)
				sb.Append(go.name).Append(": ").Append(t.text).Append('\n');
		}
		return sb.ToString();
	}

	// The placeholder routine: gives each public field of a UnityEngine.Object type that is still null a
	// blank placeholder (the scene's own object of a game type, else a new child named after the field),
	// and makes null arrays, lists, strings and serializable values empty, as Unity's loader leaves them.
	public static void Fill(GameObject root)
	{
		Fill(root, 0);
	}

	static void Fill(GameObject root, int depth)
	{
		foreach (Component c in root.GetComponents<Component>())
			if (c is MonoBehaviour)
				FillFields(c, c.gameObject, depth);
		for (int i = 0; i < root.transform.childCount; i++)
			Fill(root.transform.GetChild(i).gameObject, depth);
	}

	static void FillFields(object owner, GameObject home, int depth)
	{
		foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object v = f.GetValue(owner);
			if (typeof(UnityEngine.Object).IsAssignableFrom(t))
			{
				if ((UnityEngine.Object)v == null && depth < 4)
					f.SetValue(owner, Placeholder(t, f.Name, home, depth, true));
			}
			else if (t == typeof(string))
			{
				if (v == null)
					f.SetValue(owner, "");
			}
			else if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array a = (Array)v ?? Array.CreateInstance(e, 0);
				f.SetValue(owner, a);
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Element(e, a.GetValue(i), f.Name + i, home, depth), i);
			}
			else if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType)
			{
				IList l = (IList)v ?? (IList)Activator.CreateInstance(t);
				f.SetValue(owner, l);
				for (int i = 0; i < l.Count; i++)
					l[i] = Element(t.GetGenericArguments()[0], l[i], f.Name + i, home, depth);
			}
			else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == game && depth < 4)
			{
				if (v == null)
					f.SetValue(owner, v = Activator.CreateInstance(t));
				FillFields(v, home, depth + 1);
			}
		}
	}

	static object Element(Type e, object v, string name, GameObject home, int depth)
	{
		if (typeof(UnityEngine.Object).IsAssignableFrom(e))
			return (UnityEngine.Object)v == null ? Placeholder(e, name, home, depth, false) : v;
		if (e.IsClass && e.IsDefined(typeof(SerializableAttribute), false) && e.Assembly == game && depth < 4)
		{
			v = v ?? Activator.CreateInstance(e);
			FillFields(v, home, depth + 1);
		}
		return v;
	}

	static UnityEngine.Object Placeholder(Type t, string name, GameObject home, int depth, bool shared)
	{
		if (shared && (t.Assembly == game || t == typeof(Camera)))
		{
			UnityEngine.Object own = Own(t, home);
			if (own != null)
				return own;
		}
		if (t.IsAbstract && t != typeof(Collider) && t != typeof(Renderer) || t == typeof(UnityEngine.Object) || t == typeof(Texture2D))
			return null;
		GameObject go = new GameObject(name);
		go.transform.parent = home.transform;
		if (t == typeof(GameObject))
			return go;
		if (t == typeof(Transform))
			return go.transform;
		Type add = t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : t;
		Component c = go.AddComponent(add);
		if (c is MonoBehaviour)
			FillFields(c, go, depth + 1);
		return c;
	}

	// The scene's own object of that type: within the prefab being built, else anywhere in the scene.
	static UnityEngine.Object Own(Type t, GameObject home)
	{
		if (Engine.IsBuildingAsset)
		{
			Transform top = home.transform;
			while (top.parent != null)
				top = top.parent;
			return Find(t, top.gameObject);
		}
		foreach (GameObject go in Engine.SceneObjects)
		{
			Component c = go.GetComponent(t);
			if (c != null)
				return c;
		}
		return null;
	}

	static Component Find(Type t, GameObject go)
	{
		Component c = go.GetComponent(t);
		for (int i = 0; c == null && i < go.transform.childCount; i++)
			c = Find(t, go.transform.GetChild(i).gameObject);
		return c;
	}
}
