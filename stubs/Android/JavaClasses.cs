// Stand-in for the Java virtual machine behind AndroidJavaClass/AndroidJavaObject: Java class
// names map to the C# stand-ins of this folder (a framework class com.hg.android.cocos2dx.galrerel.X
// to Android.JavaX); static and instance methods are found by name and argument count, as JNI
// finds them by name and signature. Reset starts a new VM: every stand-in's static state empty.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Android
{
	public static class JavaClasses
	{
		const string FrameworkPackage = "com.hg.android.cocos2dx.galrerel.";

		internal static Type Find(string className)
		{
			Type type = null;
			if (className == "java.util.HashMap")
				type = typeof(JavaHashMap);
			else if (className != null && className.StartsWith(FrameworkPackage))
				type = typeof(JavaClasses).Assembly.GetType("Android.Java" + className.Substring(FrameworkPackage.Length));
			if (type == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}

		/// <summary>Empties the collections and clears the other static fields of every stand-in.</summary>
		public static void Reset()
		{
			foreach (Type type in typeof(JavaClasses).Assembly.GetTypes())
				if (type.Namespace == "Android" && type != typeof(JavaClasses)) World.ClearStatics(type);
		}

		internal static object New(string className, object[] args)
		{
			return Activator.CreateInstance(Find(className), Unwrap(args));
		}

		internal static object CallStatic(string className, string methodName, object[] args)
		{
			return Invoke(Find(className), null, methodName, args, BindingFlags.Public | BindingFlags.Static);
		}

		internal static object Call(object javaObject, string methodName, object[] args)
		{
			return Invoke(javaObject.GetType(), javaObject, methodName, args, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		}

		internal static T Convert<T>(object value)
		{
			if (value == null) return default(T);
			if (value is T) return (T)value;
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value.GetType().Name, value, true);
			return (T)System.Convert.ChangeType(value, typeof(T));
		}

		static object Invoke(Type type, object target, string methodName, object[] args, BindingFlags flags)
		{
			args = Unwrap(args);
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name != methodName || method.GetParameters().Length != args.Length) continue;
				try
				{
					return method.Invoke(target, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: " + type.Name + "." + methodName);
		}

		static object[] Unwrap(object[] args)
		{
			if (args == null) return new object[0];
			object[] result = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				AndroidJavaObject handle = args[i] as AndroidJavaObject;
				result[i] = handle != null ? handle.javaObject : args[i];
			}
			return result;
		}
	}
}
