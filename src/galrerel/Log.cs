/*
 * Gathers static logging calls that each take a tag and a message, plus HandleUnityLog, whose
 * parameters follow Unity's log-callback order of message, stack trace and type.
 */
namespace galrerel {
	using System;
	using System.Diagnostics;
	using UnityEngine;
	using Debug = UnityEngine.Debug;

	public class Log {

		////////////////////////////////////////////////////////////////////////
		// START custom section
		
		/// <summary>
		/// Handler for unity logs outside of our system.
		/// </summary>
		public static void HandleUnityLog(string logMessage, string stacktrace, LogType type) {
			// Error, Assert and Exception fall through to one shared case, while Log and Warning
			// each have their own.
			switch (type) {
			case LogType.Log:
				break;
			case LogType.Warning:
				break;
			case LogType.Error:
			// Treat bugs like errors
			case LogType.Assert:
			case LogType.Exception:
				break;
			}
		}

		// END custom section
		////////////////////////////////////////////////////////////////////////

		////////////////////////////////////////////////////////////////////////
		// START

		[Conditional("UNITY_DEBUG")]
		[Conditional("UNITY_EDITOR")]
		public static void pause() {
		}
		
		/// <summary>
		/// Calls to pause, v, d, i, w and e stay in a build only where UNITY_DEBUG or UNITY_EDITOR
		/// is defined, and either one is enough; startup has no Conditional attribute, so calls to
		/// it stay in every build.
		/// </summary>
		public static void startup() {
		}

		/**
		 * Verbose log.
		 */
		[Conditional("UNITY_DEBUG")]
		[Conditional("UNITY_EDITOR")]
		public static void v(String tag, object message) {
		}

		/**
		 * Debug log.
		 */
		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_DEBUG")]
		public static void d(String tag, object message) {
		}

		/**
		 * Info log.
		 */
		[Conditional("UNITY_DEBUG")]
		[Conditional("UNITY_EDITOR")]
		public static void i(String tag, object message) {
		}

		/**
		 * Warning log.
		 */
		[Conditional("UNITY_EDITOR")]
		[Conditional("UNITY_DEBUG")]
		public static void w(String tag, object message) {
		}

		/**
		 * Error log.
		 */
		[Conditional("UNITY_DEBUG")]
		[Conditional("UNITY_EDITOR")]
		public static void e(String tag, object message) {
		}
		
		// END
		////////////////////////////////////////////////////////////////////////
	}
}
