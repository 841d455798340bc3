namespace miberen {
	using UnityEngine;

	/// <summary>
	/// A banner ad module; without a native backend no banner is shown and it takes no room.
	/// </summary>
	public class AdConnector : AbstractConnector {

		public AdConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}

		public virtual void RequestAd() {
		}

		public virtual void SetAdVisibility(bool visible) {
		}

		public virtual bool GetAdVisibility() {
			return false;
		}

		public virtual Vector2 GetAdDimension() {
			return Vector2.zero;
		}
	}
}
