namespace galrerel {
	using miberen;

	/// <summary>
	/// The studio's more-games screen; its Play button hands control back to the game.
	/// </summary>
	public class MoreGamesManager : AbstractManager<MoreGamesManager, MoreGamesConnector, MoreGamesManager.Delegate> {

		public interface Delegate {
			void OnPlayButtonClicked(string moduleIdentifier);
		}

		public void DisplayMoreGames(string moduleIdentifier) {
			MoreGamesConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.DisplayMoreGames();
			}
		}

		// Callbacks of the native side, delivered by NativeProxy.

		private void onPlayButtonClicked(string moduleIdentifier) {
			CallDelegates(d => d.OnPlayButtonClicked(moduleIdentifier));
		}
	}
}
