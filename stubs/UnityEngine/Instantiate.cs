// Stand-in for the Unity engine: Object.Instantiate, a deep copy of a GameObject tree as Unity's serializer makes it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		public static Object Instantiate(Object original)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			// Any Object that is neither a GameObject nor a Component fails this cast with an
			// InvalidCastException, whereas Unity clones such objects as well.
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root;
			Engine.suppress++;
			try
			{
				root = CopyTree(src.transform, null, map);
				root.name = src.name + "(Clone)";
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
				foreach (var kv in map)
				{
					if (!(kv.Key is Component c) || c is Transform) continue;
					var copy = (Component)kv.Value;
					if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
					foreach (var f in FieldsOf(c.GetType())) f.SetValue(copy, Copy(f.GetValue(c), map, 0));
				}
			}
			finally { Engine.suppress--; }
			Engine.Refresh(root, true);
			return map[original];
		}

		static GameObject CopyTree(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			var s = t.gameObject;
			var g = new GameObject(s.name) { layer = s.layer };
			g.SetSelfQuiet(s.activeSelf);
			var n = g.transform;
			map[s] = g;
			map[t] = n;
			n.localPosition = t.localPosition;
			n.localRotation = t.localRotation;
			n.localScale = t.localScale;
			if (!(parent is null)) n.SetParentQuiet(parent);
			foreach (var c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in t.children) CopyTree(child, n, map);
			return g;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var arr = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth), i);
					return arr;
			}
			var t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) list.Add(Copy(x, map, depth));
				return list;
			}
			if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly || depth > 7) return v;
			// The copy takes the value's runtime type and keeps null fields null; Unity's
			// serializer goes by the declared field type and gives a null field of a serializable
			// plain class a new instance.
			var n = Activator.CreateInstance(t, true);
			foreach (var f in FieldsOf(t)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
			return n;
		}

		// The fields Unity's serializer keeps: public or [SerializeField] ones of serializable types in scripts;
		// every field of the engine's own types.
		static FieldInfo[] FieldsOf(Type type)
		{
			if (fields.TryGetValue(type, out var r)) return r;
			var l = new List<FieldInfo>();
			var engine = typeof(Object).Assembly;
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (t.Assembly == engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) l.Add(f);
				}
			return fields[type] = l.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.Assembly == typeof(Object).Assembly || (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
		}
	}
}
