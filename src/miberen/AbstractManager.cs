namespace miberen {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine;

	/// <summary>
	/// Base of every manager: one lazily created instance per manager type, modules declared per
	/// platform with their backend data, a connector per module built by the factory registered for
	/// the module type, and the delegates every callback fans out to.
	/// </summary>
	public abstract class AbstractManager<TManager, TConnector, TDelegate>
		where TManager : AbstractManager<TManager, TConnector, TDelegate>, new()
		where TConnector : AbstractConnector {

		/// <summary>Module type handled inside the manager: it names weighted backends, no connector.</summary>
		private const string MetaConfigType = "metaconfig";

		private static TManager sInstance = null;

		public static TManager Instance {
			get {
				if (sInstance == null) {
					sInstance = new TManager();
				}
				return sInstance;
			}
		}

		/// <summary>
		/// Disposes the connectors and drops the instance; the next Instance is a fresh, uninitialised manager.
		/// </summary>
		public static void DestroyInstance() {
			if (sInstance == null) {
				return;
			}
			foreach (TConnector connector in sInstance.mConnectors.Values) {
				connector.Dispose();
			}
			sInstance.mConnectors.Clear();
			sInstance = null;
		}

		/// <summary>The platform value of this build; modules declared for another platform do not exist here.</summary>
		protected static int CurrentPlatform {
			get {
#if UNITY_ANDROID
				return (int)galrerel.Platform.Android;
#elif UNITY_IPHONE || UNITY_IOS
				return (int)galrerel.Platform.IOS;
#else
				return AllPlatforms;
#endif
			}
		}

		protected const int AllPlatforms = -1;

		private readonly Dictionary<string, Dictionary<int, string>> mModuleTypes = new Dictionary<string, Dictionary<int, string>>();
		private readonly Dictionary<string, Dictionary<int, Dictionary<string, string>>> mBackendData = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();
		private readonly Dictionary<string, TConnector> mConnectors = new Dictionary<string, TConnector>();
		private readonly List<TDelegate> mDelegates = new List<TDelegate>();

		/// <summary>
		/// Declares a module; a declaration for one platform wins over the one for all platforms there.
		/// </summary>
		public void CreateModule(string moduleIdentifier, string moduleType, int platform = AllPlatforms) {
			Dictionary<int, string> types;
			if (!mModuleTypes.TryGetValue(moduleIdentifier, out types)) {
				types = new Dictionary<int, string>();
				mModuleTypes[moduleIdentifier] = types;
				mBackendData[moduleIdentifier] = new Dictionary<int, Dictionary<string, string>>();
			}
			types[platform] = moduleType;
		}

		public void SetBackendData(string moduleIdentifier, string key, string value, int platform = AllPlatforms) {
			Dictionary<int, Dictionary<string, string>> data;
			if (!mBackendData.TryGetValue(moduleIdentifier, out data)) {
				Debug.LogError(typeof(TManager).Name + ": module " + moduleIdentifier + " must be created before SetBackendData");
				return;
			}
			Dictionary<string, string> values;
			if (!data.TryGetValue(platform, out values)) {
				values = new Dictionary<string, string>();
				data[platform] = values;
			}
			values[key] = value;
		}

		/// <summary>
		/// The backend data of a module on this platform: the values for all platforms overlaid by this platform's.
		/// </summary>
		public Dictionary<string, string> GetBackendData(string moduleIdentifier) {
			Dictionary<string, string> result = new Dictionary<string, string>();
			Dictionary<int, Dictionary<string, string>> data;
			if (!mBackendData.TryGetValue(moduleIdentifier, out data)) {
				return result;
			}
			foreach (int platform in new int[] { AllPlatforms, CurrentPlatform }) {
				Dictionary<string, string> values;
				if (data.TryGetValue(platform, out values)) {
					foreach (KeyValuePair<string, string> entry in values) {
						result[entry.Key] = entry.Value;
					}
				}
			}
			return result;
		}

		public void AddDelegate(TDelegate listener) {
			if (listener != null && !mDelegates.Contains(listener)) {
				mDelegates.Add(listener);
			}
		}

		/// <summary>
		/// Builds and initialises a connector for every module of this platform that has none yet.
		/// </summary>
		public void Init() {
			foreach (string moduleIdentifier in new List<string>(mModuleTypes.Keys)) {
				string moduleType = GetModuleType(moduleIdentifier);
				if (moduleType == null || moduleType == MetaConfigType || mConnectors.ContainsKey(moduleIdentifier)) {
					continue;
				}
				ModuleDescriptor descriptor = galrerel.PluginRegistry.GetModuleDescriptor(typeof(TManager), moduleType);
				if (descriptor == null) {
					Debug.LogWarning(typeof(TManager).Name + ": no backend for module type " + moduleType + " (" + moduleIdentifier + ")");
					continue;
				}
				TConnector connector = descriptor.Factory(moduleType, moduleIdentifier) as TConnector;
				if (connector == null) {
					Debug.LogWarning(typeof(TManager).Name + ": backend " + moduleType + " does not fit " + typeof(TManager).Name);
					continue;
				}
				mConnectors[moduleIdentifier] = connector;
				if (!connector.Init()) {
					Debug.LogWarning(typeof(TManager).Name + ": module " + moduleIdentifier + " failed to initialise");
				}
			}
		}

		/// <summary>The module type on this platform, or null when the module does not exist here.</summary>
		protected string GetModuleType(string moduleIdentifier) {
			Dictionary<int, string> types;
			if (moduleIdentifier == null || !mModuleTypes.TryGetValue(moduleIdentifier, out types)) {
				return null;
			}
			string moduleType;
			if (types.TryGetValue(CurrentPlatform, out moduleType) || types.TryGetValue(AllPlatforms, out moduleType)) {
				return moduleType;
			}
			return null;
		}

		/// <summary>
		/// The connector a call addressed to a module goes to; a metaconfig module picks one of its
		/// backends at random by weight. Null when there is none.
		/// </summary>
		protected TConnector GetConnector(string moduleIdentifier) {
			return GetConnector(moduleIdentifier, null);
		}

		/// <summary>As GetConnector; a metaconfig module picks only among the backends that are usable.</summary>
		protected TConnector GetConnector(string moduleIdentifier, Predicate<TConnector> usable) {
			if (GetModuleType(moduleIdentifier) == MetaConfigType) {
				return PickBackend(moduleIdentifier, usable);
			}
			TConnector connector;
			if (moduleIdentifier == null || !mConnectors.TryGetValue(moduleIdentifier, out connector)) {
				Debug.LogWarning(typeof(TManager).Name + ": no module " + moduleIdentifier);
				return null;
			}
			return connector;
		}

		/// <summary>Every initialised connector, for calls that address all modules.</summary>
		protected List<TConnector> GetConnectors() {
			return new List<TConnector>(mConnectors.Values);
		}

		private TConnector PickBackend(string metaIdentifier, Predicate<TConnector> usable) {
			Dictionary<string, string> data = GetBackendData(metaIdentifier);
			List<TConnector> backends = new List<TConnector>();
			List<float> weights = new List<float>();
			float total = 0f;
			foreach (KeyValuePair<string, string> entry in data) {
				TConnector connector;
				if (!entry.Key.StartsWith("backend.") || !mConnectors.TryGetValue(entry.Value, out connector)
					|| (usable != null && !usable(connector))) {
					continue;
				}
				string weightText;
				float weight;
				if (!data.TryGetValue(entry.Value + ".weight", out weightText)
					|| !float.TryParse(weightText.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out weight)
					|| weight <= 0f) {
					continue;
				}
				backends.Add(connector);
				weights.Add(weight);
				total += weight;
			}
			if (backends.Count == 0) {
				Debug.LogWarning(typeof(TManager).Name + ": no backend available for " + metaIdentifier);
				return null;
			}
			float pick = UnityEngine.Random.value * total;
			for (int i = 0; i < backends.Count; i++) {
				pick -= weights[i];
				if (pick < 0f) {
					return backends[i];
				}
			}
			return backends[backends.Count - 1];
		}

		/// <summary>Calls every delegate, in the order they were added.</summary>
		protected void CallDelegates(Action<TDelegate> call) {
			foreach (TDelegate listener in new List<TDelegate>(mDelegates)) {
				call(listener);
			}
		}
	}
}
