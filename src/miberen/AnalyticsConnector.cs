namespace miberen {

	/// <summary>
	/// An analytics module; without a native backend nothing is reported.
	/// </summary>
	public class AnalyticsConnector : AbstractConnector {

		public AnalyticsConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}

		public virtual void TrackView(string view) {
		}

		public virtual void TrackEvent(string category, string action, string label) {
		}
	}
}
