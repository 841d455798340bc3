namespace miberen {

	/// <summary>
	/// An interstitial module; without a native backend no interstitial is ever ready.
	/// </summary>
	public class InterstitialConnector : AbstractConnector {

		public InterstitialConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}

		public virtual void RequestInterstitial() {
		}

		public virtual bool IsInterstitialReady() {
			return false;
		}

		public virtual void ShowInterstitial() {
		}
	}
}
