// Part of the stand-in engine: delivers Unity's messages (Awake, Start, Update, ...) by name,
// whatever the method's access level, as Unity does.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> cache = new ConcurrentDictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			return cache.GetOrAdd((type, name, argCount), key =>
			{
				for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == key.Item2 && x.GetParameters().Length == key.Item3);
					if (m != null) return m;
				}
				return null;
			});
		}

		internal static bool Has(Component c, string name)
		{
			return Find(c.GetType(), name, 0) != null;
		}

		/// <summary>Calls the method with the argument if it takes one, else without.</summary>
		internal static object Send(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name, 1);
			if (m != null) return Invoke(c, m, new[] { arg });
			m = Find(c.GetType(), name, 0);
			return m == null ? null : Invoke(c, m, null);
		}

		internal static object Call(Component c, string name)
		{
			MethodInfo m = Find(c.GetType(), name, 0);
			if (m == null) throw new MissingMethodException(c.GetType().Name, name);
			return Invoke(c, m, null);
		}

		static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(c, args);
				if (result is System.Collections.IEnumerator routine && m.Name == "Start" && c is MonoBehaviour mb)
					mb.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				// The inner exception goes on to the caller with its own stack trace, whereas
				// Unity logs an exception thrown in a message and carries on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
