namespace miberen {
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Base of every connector: one module of a manager, bound to the native backend class that serves it.
	/// </summary>
	public abstract class AbstractConnector {

		protected AbstractConnector(string moduleIdentifier, string moduleType, string moduleClass) {
			ModuleIdentifier = moduleIdentifier;
			ModuleType = moduleType;
			ModuleClass = moduleClass;
		}

		public string ModuleIdentifier { get; private set; }

		public string ModuleType { get; private set; }

		/// <summary>Java class name of the backend, passed to the native init.</summary>
		public string ModuleClass { get; private set; }

		public virtual bool Init() {
			return true;
		}

		public virtual void Dispose() {
		}

		/// <summary>The backend data as a java.util.HashMap for the native side.</summary>
		protected AndroidJavaObject convertDictionary(Dictionary<string, string> data) {
			AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
			foreach (KeyValuePair<string, string> entry in data) {
				map.Call<AndroidJavaObject>("put", entry.Key, entry.Value);
			}
			return map;
		}
	}
}
