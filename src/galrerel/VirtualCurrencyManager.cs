namespace galrerel {
	using miberen;

	/// <summary>
	/// Offerwalls that pay the player in the game's currency.
	/// </summary>
	public class VirtualCurrencyManager : AbstractManager<VirtualCurrencyManager, VirtualCurrencyConnector, VirtualCurrencyManager.Delegate> {

		public interface Delegate {
			void OnCurrencyUpdate(string moduleIdentifier, int deltaCoins);
			void OnOfferwallClosed(string moduleIdentifier);
		}

		public void RequestOffers(string moduleIdentifier) {
			VirtualCurrencyConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.RequestOffers();
			}
		}

		// Callbacks of the native side, delivered by NativeProxy.

		private void onCurrencyUpdate(string moduleIdentifier, int deltaCoins) {
			CallDelegates(d => d.OnCurrencyUpdate(moduleIdentifier, deltaCoins));
		}

		private void onOfferwallClosed(string moduleIdentifier) {
			CallDelegates(d => d.OnOfferwallClosed(moduleIdentifier));
		}
	}
}
