// Stand-in for the Unity engine's calls by name, lets the project's code run here: finds and calls
// script methods by name (SendMessage, Invoke, StartCoroutine(string), the life cycle), private
// ones too, as Unity does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Messages
	{
		// "no argument given" (a given null is an argument)
		internal static readonly object NoValue = new object();

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> sCache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();

		// instance methods of that name with 0 or 1 parameter, the most derived first
		static MethodInfo[] Candidates(Type type, string name)
		{
			return sCache.GetOrAdd((type, name), key =>
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
						if (m.Name == key.Item2 && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							list.Add(m);
				return list.ToArray();
			});
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				if (one != null) continue;
				Type pt = ps[0].ParameterType;
				if (value == NoValue || (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value)))
					one = m;
			}
			if (value == NoValue) return none ?? one;
			return one ?? none;
		}

		// calls m; an exception of the method comes out as itself
		internal static object Call(object target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object v = value == NoValue ? null : value;
				if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
				args = new object[] { v };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// calls m and logs what it throws, as Unity does with script errors
		internal static object CallLogged(object target, MethodInfo m, object value)
		{
			try
			{
				return Call(target, m, value);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// SendMessage on one object: each MonoBehaviour that has the method
		internal static bool Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool found = false;
			if (go != null && go.activeInHierarchy)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					if (!(c is MonoBehaviour) || c.mDestroyed) continue;
					MethodInfo m = FindMethod(c.GetType(), name, value);
					if (m == null) continue;
					found = true;
					CallLogged(c, m, value);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver) NoReceiver(name);
			return found;
		}

		internal static void NoReceiver(string name)
		{
			Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
