// Stand-in for UnityEngine.AndroidJavaObject: a handle on a Java object. Here the Java side is the
// stand-in class registered under the Java class name (see JavaClasses); calls reach its methods
// by name.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		internal readonly object javaObject;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			javaObject = Android.JavaClasses.New(className, args);
		}

		internal AndroidJavaObject(string className, object javaObject, bool wrap)
		{
			this.className = className;
			this.javaObject = javaObject;
		}

		public void Call(string methodName, params object[] args)
		{
			Android.JavaClasses.Call(javaObject, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Android.JavaClasses.Convert<T>(Android.JavaClasses.Call(javaObject, methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Android.JavaClasses.CallStatic(className, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Android.JavaClasses.Convert<T>(Android.JavaClasses.CallStatic(className, methodName, args));
		}

		public void Dispose()
		{
		}
	}
}
