namespace miberen {

	/// <summary>
	/// A social gaming module; without a native backend no player signs in.
	/// </summary>
	public class SocialGamingConnector : AbstractConnector {

		public SocialGamingConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}

		public virtual void Login() {
		}

		public virtual void UnlockAchievement(string achievementIdentifier) {
		}
	}
}
