namespace galrerel {
	using miberen;

	/// <summary>
	/// The APK expansion files (OBB) of the Google Play build.
	/// </summary>
	public class ApkExpansionFiles : AbstractManager<ApkExpansionFiles, ApkExpansionFilesConnector, ApkExpansionFiles.Delegate> {

		public interface Delegate {
		}
	}
}
