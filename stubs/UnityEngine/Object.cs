// Stand-in for the Unity engine: Object (with Unity's fake null), Component, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da == db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
		public override int GetHashCode() => id;
		/// <summary>
		/// The type name here has no namespace, whereas Unity prints the full name, such as "Cube
		/// (UnityEngine.Transform)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
		public static Object Instantiate(Object original) => Cloner.Instantiate(original);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (!(go is null)) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in Engine.Find(type, true)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type) => Engine.Find(type, false).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
		public Animation animation => go.GetComponent<Animation>();
		public Rigidbody rigidbody => go.GetComponent<Rigidbody>();
		public Collider collider => go.GetComponent<Collider>();
		public GUITexture guiTexture => go.GetComponent<GUITexture>();
		public GUIText guiText => go.GetComponent<GUIText>();
		public AudioSource audio => go.GetComponent<AudioSource>();
		public Renderer renderer => go.GetComponent<Renderer>();
		public Camera camera => go.GetComponent<Camera>();
		public Light light => go.GetComponent<Light>();
		public ParticleEmitter particleEmitter => go.GetComponent<ParticleEmitter>();
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour && !(go is null)) Engine.Sync(go);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal Engine.Messages msgs;
		internal bool awoken, on, started, listed;

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
	}
}
