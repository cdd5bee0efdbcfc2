// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass: there is no JVM, so each call logs one line
// "[android] <class>.<method>(args)" and returns the default value.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass)) Log("<init>", args);
		}
		protected void Log(string member, object[] args) =>
			Debug.Log("[android] " + className + "." + member + (args == null ? "" : "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")"));
		public void Call(string methodName, params object[] args) => Log(methodName, args);
		public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default; }
		public void CallStatic(string methodName, params object[] args) => Log(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return default; }
		public T GetStatic<T>(string fieldName) { Log(fieldName, null); return default; }
		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, where Dispose releases the reference to
		/// the underlying Java object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
