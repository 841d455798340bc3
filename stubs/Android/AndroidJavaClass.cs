// Stand-in for UnityEngine.AndroidJavaClass: a handle on a Java class, whose static methods are
// those of the stand-in registered under that Java class name (see JavaClasses).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, Android.JavaClasses.Find(className), true)
		{
		}
	}
}
