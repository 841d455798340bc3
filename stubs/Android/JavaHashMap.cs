// Stand-in for the Java class java.util.HashMap: keys and values held in a dictionary.
using System.Collections.Generic;

namespace Android
{
	public class JavaHashMap
	{
		readonly Dictionary<object, object> entries = new Dictionary<object, object>();

		public object put(object key, object value)
		{
			object previous;
			entries.TryGetValue(key, out previous);
			entries[key] = value;
			return previous;
		}

		public object get(object key)
		{
			object value;
			entries.TryGetValue(key, out value);
			return value;
		}
	}
}
