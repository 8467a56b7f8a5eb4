// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass, lets the project's code run here.
// There is no Java: calls go to the stand-in registered for the Java class name (IJavaStandIn);
// a class with no stand-in answers default(T) / null and does nothing. A field read (GetStatic)
// reaches the stand-in as a call of the field's name with no arguments.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public interface IJavaStandIn
	{
		object Call(string method, object[] args);
	}

	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, IJavaStandIn> sStandIns = new Dictionary<string, IJavaStandIn>();

		readonly string mClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			mClassName = className;
		}

		// standIn null removes the class's stand-in
		public static void RegisterStandIn(string className, IJavaStandIn standIn)
		{
			lock (sStandIns)
			{
				if (standIn == null) sStandIns.Remove(className);
				else sStandIns[className] = standIn;
			}
		}

		object Send(string method, object[] args)
		{
			IJavaStandIn s;
			lock (sStandIns)
				sStandIns.TryGetValue(mClassName, out s);
			return s == null ? null : s.Call(method, args ?? new object[0]);
		}

		static T As<T>(object answer)
		{
			if (answer == null) return default(T);
			if (answer is T t) return t;
			if (typeof(T) == typeof(string)) return (T)(object)answer.ToString();
			return (T)Convert.ChangeType(answer, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Send(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(Send(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Send(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Send(methodName, args)); }
		public T GetStatic<T>(string fieldName) { return As<T>(Send(fieldName, null)); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
