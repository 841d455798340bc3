namespace miberen {

	/// <summary>
	/// A more-games module; without a native backend nothing is displayed.
	/// </summary>
	public class MoreGamesConnector : AbstractConnector {

		public MoreGamesConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}

		public virtual void DisplayMoreGames() {
		}
	}
}
