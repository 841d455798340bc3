namespace galrerel {

	/// <summary>
	/// Name, version and description of a registered plugin.
	/// </summary>
	public class PluginDescriptor {

		public PluginDescriptor(string name, string version, string description) {
			Name = name;
			Version = version;
			Description = description;
		}

		public string Name { get; private set; }

		public string Version { get; private set; }

		public string Description { get; private set; }
	}
}
