/*
 * Routes interstitial requests, readiness checks and showing to the connector of a module
 * identifier and relays native callbacks to the delegates. Plain requests look the connector up by
 * identifier alone, while readiness checks and showing also pass IsReady to the lookup. Rewarded
 * callbacks hand the reward number on unchanged, and error codes are cast to the Error enum.
 */
namespace galrerel {
	using miberen;

	/// <summary>
	/// Full-screen interstitials and rewarded videos, per module or through a metaconfig module.
	/// </summary>
	public class InterstitialManager : AbstractManager<InterstitialManager, InterstitialConnector, InterstitialManager.Delegate> {

		public interface Delegate {
			void OnInterstitialReceived(string moduleIdentifier);
			void OnRewardedInterstitialReceived(string moduleIdentifier, int reward);
			void OnRewardedInterstitialFinished(string moduleIdentifier, int reward);
			void OnFailedToReceiveInterstitial(string moduleIdentifier, Error errorCode);
			void OnPresentInterstitial(string moduleIdentifier);
			void OnInterstitialDismissed(string moduleIdentifier);
		}

		/// <summary>
		/// The numbers are explicit because onFailedToReceiveInterstitial casts the native int
		/// directly to this enum.
		/// </summary>
		public enum Error {
			Unknown = 0,
			NetworkError = 1,
			NoFill = 2,
			InternalError = 3,
		}

		public void RequestInterstitial(string moduleIdentifier) {
			InterstitialConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.RequestInterstitial();
			}
		}

		/// <summary>For a metaconfig module: whether any of its weighted backends has one ready.</summary>
		public bool IsInterstitialReady(string moduleIdentifier) {
			InterstitialConnector connector = GetConnector(moduleIdentifier, IsReady);
			// When the lookup finds no connector, the answer is false rather than an exception.
			return connector != null && connector.IsInterstitialReady();
		}

		/// <summary>A metaconfig module shows one of its ready backends, picked by weight.</summary>
		public void ShowInterstitial(string moduleIdentifier) {
			InterstitialConnector connector = GetConnector(moduleIdentifier, IsReady);
			if (connector != null) {
				// Without a connector nothing is shown and no delegate is told.
				connector.ShowInterstitial();
			}
		}

		/// <summary>
		/// Static so it can be passed as a method group to the connector lookup as a filter.
		/// </summary>
		private static bool IsReady(InterstitialConnector connector) {
			return connector.IsInterstitialReady();
		}

		// Callbacks of the native side, delivered by NativeProxy.

		private void onInterstitialReceived(string moduleIdentifier) {
			CallDelegates(d => d.OnInterstitialReceived(moduleIdentifier));
		}

		private void onRewardedInterstitialReceived(string moduleIdentifier, int reward) {
			CallDelegates(d => d.OnRewardedInterstitialReceived(moduleIdentifier, reward));
		}

		private void onRewardedInterstitialFinished(string moduleIdentifier, int reward) {
			CallDelegates(d => d.OnRewardedInterstitialFinished(moduleIdentifier, reward));
		}

		private void onFailedToReceiveInterstitial(string moduleIdentifier, int errorCode) {
			CallDelegates(d => d.OnFailedToReceiveInterstitial(moduleIdentifier, (Error)errorCode));
		}

		private void onPresentInterstitial(string moduleIdentifier) {
			CallDelegates(d => d.OnPresentInterstitial(moduleIdentifier));
		}

		private void onInterstitialDismissed(string moduleIdentifier) {
			CallDelegates(d => d.OnInterstitialDismissed(moduleIdentifier));
		}
	}
}
