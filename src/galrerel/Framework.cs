namespace galrerel {
	using System;
	using UnityEngine;

	/// <summary>
	/// Services of the framework itself.
	/// </summary>
	public static class Framework {

		/// <summary>
		/// Asks for a social network permission; the callback gets the permission and whether it is
		/// granted. No module of this build can grant one, so the answer is always no.
		/// </summary>
		public static void RequestPermission(string permission, string moduleIdentifier, Action<string, bool> callback) {
			Debug.Log("Framework: no module grants permission " + permission);
			if (callback != null) {
				callback(permission, false);
			}
		}
	}
}
