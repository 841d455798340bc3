// Stand-in for UnityEngine.AndroidJavaProxy: a C# object that implements a Java interface. The
// Java side calls Invoke with the interface method's name; by default that runs this object's
// method of the same name.
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaProxy
	{
		public readonly string javaInterfaceName;

		public AndroidJavaProxy(string javaInterface)
		{
			javaInterfaceName = javaInterface;
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			object result = Android.JavaClasses.Call(this, methodName, args);
			return result == null ? null : Android.JavaClasses.Convert<AndroidJavaObject>(result);
		}
	}
}
