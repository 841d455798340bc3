namespace galrerel {
	using miberen;

	/// <summary>
	/// Usage tracking; dropped with DestroyInstance when the player declines it.
	/// </summary>
	public class AnalyticsManager : AbstractManager<AnalyticsManager, AnalyticsConnector, AnalyticsManager.Delegate> {

		public interface Delegate {
		}
	}
}
