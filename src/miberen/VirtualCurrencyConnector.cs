namespace miberen {

	/// <summary>
	/// An offerwall module; without a native backend no offers are shown.
	/// </summary>
	public class VirtualCurrencyConnector : AbstractConnector {

		public VirtualCurrencyConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}

		public virtual void RequestOffers() {
		}
	}
}
