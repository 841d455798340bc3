namespace miberen {

	/// <summary>
	/// An analytics module.
	/// </summary>
	public class AnalyticsConnector : AbstractConnector {

		public AnalyticsConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}
	}
}
