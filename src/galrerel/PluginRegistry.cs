namespace galrerel {
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using miberen;

	/// <summary>
	/// The module types each manager can build. On first use it finds every [Plugin] class of the
	/// game and calls its public static RegisterPlugin().
	/// </summary>
	public static class PluginRegistry {

		private static readonly Dictionary<Type, Dictionary<string, ModuleDescriptor>> sModuleTypes = new Dictionary<Type, Dictionary<string, ModuleDescriptor>>();
		private static readonly List<PluginDescriptor> sPlugins = new List<PluginDescriptor>();
		private static bool sDiscovered = false;

		public static void RegisterModuleType(ModuleDescriptor descriptor, Type managerType) {
			Dictionary<string, ModuleDescriptor> types;
			if (!sModuleTypes.TryGetValue(managerType, out types)) {
				types = new Dictionary<string, ModuleDescriptor>();
				sModuleTypes[managerType] = types;
			}
			types[descriptor.ModuleType] = descriptor;
		}

		public static void RegisterPlugin(PluginDescriptor descriptor) {
			sPlugins.Add(descriptor);
		}

		/// <summary>The descriptor registered for a module type of a manager, or null.</summary>
		public static ModuleDescriptor GetModuleDescriptor(Type managerType, string moduleType) {
			DiscoverPlugins();
			Dictionary<string, ModuleDescriptor> types;
			ModuleDescriptor descriptor;
			if (sModuleTypes.TryGetValue(managerType, out types) && types.TryGetValue(moduleType, out descriptor)) {
				return descriptor;
			}
			return null;
		}

		private static void DiscoverPlugins() {
			if (sDiscovered) {
				return;
			}
			sDiscovered = true;
			foreach (Type type in typeof(PluginRegistry).Assembly.GetTypes()) {
				if (!type.IsDefined(typeof(PluginAttribute), false)) {
					continue;
				}
				MethodInfo register = type.GetMethod("RegisterPlugin", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
				if (register != null) {
					register.Invoke(null, null);
				}
			}
		}
	}
}
