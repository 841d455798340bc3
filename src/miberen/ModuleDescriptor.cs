namespace miberen {

	/// <summary>
	/// Builds the connector of one module; note the order: type first, then identifier.
	/// </summary>
	public delegate AbstractConnector ModuleFactory(string moduleType, string moduleIdentifier);

	/// <summary>
	/// A module type a plugin provides, with the factory that builds its connectors.
	/// </summary>
	public class ModuleDescriptor {

		public ModuleDescriptor(string moduleType, ModuleFactory factory) {
			ModuleType = moduleType;
			Factory = factory;
		}

		public string ModuleType { get; private set; }

		public ModuleFactory Factory { get; private set; }
	}
}
