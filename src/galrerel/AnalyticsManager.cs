namespace galrerel {
	using miberen;

	/// <summary>
	/// Usage tracking; dropped with DestroyInstance when the player declines it.
	/// </summary>
	public class AnalyticsManager : AbstractManager<AnalyticsManager, AnalyticsConnector, AnalyticsManager.Delegate> {

		public interface Delegate {
		}

		public void TrackView(string view) {
			foreach (AnalyticsConnector connector in GetConnectors()) {
				connector.TrackView(view);
			}
		}

		public void TrackEvent(string category, string action, string label) {
			foreach (AnalyticsConnector connector in GetConnectors()) {
				connector.TrackEvent(category, action, label);
			}
		}
	}
}
