/*
 * Fans banner requests and visibility changes out to each connector that GetConnectors returns,
 * and folds their answers back into one: visibility as an any-of and size as a per-axis maximum.
 * Native callbacks arrive as the private methods below, keyed by module identifier, and are passed
 * to the delegates through CallDelegates, with the numeric error code turned into the Error enum.
 */
namespace galrerel {
	using UnityEngine;
	using miberen;

	/// <summary>
	/// Banner ads over every ad module.
	/// </summary>
	public class AdManager : AbstractManager<AdManager, AdConnector, AdManager.Delegate> {

		public interface Delegate {
			void OnAdReceived(string moduleIdentifier);
			void OnAdFailed(string moduleIdentifier, Error errorCode);
			void OnPresentAd(string moduleIdentifier);
			void OnAdDismissed(string moduleIdentifier);
			void OnLeaveApplication(string moduleIdentifier);
			void OnRemoveAdButtonPressed(string moduleIdentifier);
		}

		/// <summary>
		/// The numbers are explicit because onAdFailed casts the native int straight to this enum;
		/// a number not listed here still casts, to an unnamed Error value.
		/// </summary>
		public enum Error {
			Unknown = 0,
			NetworkError = 1,
			NoFill = 2,
			InternalError = 3,
		}

		public void RequestAd() {
			foreach (AdConnector connector in GetConnectors()) {
				connector.RequestAd();
			}
		}

		public void SetAdVisibility(bool visible) {
			foreach (AdConnector connector in GetConnectors()) {
				connector.SetAdVisibility(visible);
			}
		}

		/// <summary>True while any banner is visible.</summary>
		public bool GetAdVisibility() {
			// Returns at the first visible banner; with no connectors at all the answer is false.
			foreach (AdConnector connector in GetConnectors()) {
				if (connector.GetAdVisibility()) {
					return true;
				}
			}
			return false;
		}

		/// <summary>The largest banner size in pixels; zero when no banner is shown.</summary>
		public Vector2 GetAdDimension() {
			// Width and height are maximised separately, so banners of 320x50 and 300x250 give
			// 320x250, which may be no single banner's size.
			Vector2 dimension = Vector2.zero;
			foreach (AdConnector connector in GetConnectors()) {
				Vector2 size = connector.GetAdDimension();
				dimension.x = Mathf.Max(dimension.x, size.x);
				dimension.y = Mathf.Max(dimension.y, size.y);
			}
			return dimension;
		}

		// Callbacks of the native side, delivered by NativeProxy.

		private void onAdReceived(string moduleIdentifier) {
			CallDelegates(d => d.OnAdReceived(moduleIdentifier));
		}

		private void onAdFailed(string moduleIdentifier, int errorCode) {
			CallDelegates(d => d.OnAdFailed(moduleIdentifier, (Error)errorCode));
		}

		private void onPresentAd(string moduleIdentifier) {
			CallDelegates(d => d.OnPresentAd(moduleIdentifier));
		}

		private void onAdDismissed(string moduleIdentifier) {
			CallDelegates(d => d.OnAdDismissed(moduleIdentifier));
		}

		private void onLeaveApplication(string moduleIdentifier) {
			CallDelegates(d => d.OnLeaveApplication(moduleIdentifier));
		}

		private void onRemoveAdButtonPressed(string moduleIdentifier) {
			CallDelegates(d => d.OnRemoveAdButtonPressed(moduleIdentifier));
		}
	}
}
