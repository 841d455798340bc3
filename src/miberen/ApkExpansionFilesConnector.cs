namespace miberen {

	/// <summary>
	/// An APK expansion files module.
	/// </summary>
	public class ApkExpansionFilesConnector : AbstractConnector {

		public ApkExpansionFilesConnector(string moduleIdentifier, string moduleType, string moduleClass) :
			base(moduleIdentifier, moduleType, moduleClass) {
		}
	}
}
