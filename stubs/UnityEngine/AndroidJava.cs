// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject): calls go by reflection, by method
// name, to a .NET object; UnityPlayer.currentActivity is the stand-in activity (stubs/Android).
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		object target;

		public AndroidJavaObject(object target) { this.target = target; }

		public void Call(string method, params object[] args) { Invoke(method, args); }

		public T Call<T>(string method, params object[] args) { return (T)Invoke(method, args); }

		public T GetStatic<T>(string field)
		{
			AndroidJavaClass c = this as AndroidJavaClass;
			// Only UnityPlayer.currentActivity resolves in this stub, and any other static field
			// throws; Unity reads whatever static field the Java class has.
			if (c != null && c.className == "com.unity3d.player.UnityPlayer" && field == "currentActivity")
				return (T)(object)new AndroidJavaObject(AndroidStandIn.UnityPlayerActivity.instance);
			throw new Exception("java.lang.NoSuchFieldError: " + field);
		}

		object Invoke(string method, object[] args)
		{
			MethodInfo m = target == null ? null : target.GetType().GetMethod(method);
			if (m == null || m.GetParameters().Length != args.Length)
				throw new Exception("java.lang.NoSuchMethodError: " + method);
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		internal string className;

		public AndroidJavaClass(string className) : base(null)
		{
			if (className != "com.unity3d.player.UnityPlayer")
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			this.className = className;
		}
	}
}
