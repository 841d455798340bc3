namespace miberen {
	using System;

	/// <summary>
	/// Marks a plugin class; the registry calls its public static RegisterPlugin() once.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class PluginAttribute : Attribute {
	}
}
