/*
 * Carries callbacks from the Java side into C#. Create records the calling thread as the main
 * thread, makes sure a dispatcher exists, and returns a Listener for one manager. The Listener
 * queues each call under a lock, and the dispatcher's Update drains the queue by reflection. All
 * listeners share the queue and dispatcher. Create must run on the main thread, since only that
 * thread builds the dispatcher.
 */
namespace miberen {
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Threading;
	using UnityEngine;

	/// <summary>
	/// The Java to C# bridge: the native side calls the proxy by method name; the call is queued and
	/// delivered to the manager's method of that name on the main thread, in the next Update.
	/// </summary>
	public static class NativeProxy {

		private const string ListenerInterface = "com.hg.android.cocos2dx.galrerel.NativeProxy$Listener";

		private static readonly Queue<Call> sQueue = new Queue<Call>();
		private static Dispatcher sDispatcher = null;
		private static int sMainThread = -1;

		public static AndroidJavaProxy Create(object manager) {
			sMainThread = Thread.CurrentThread.ManagedThreadId;
			EnsureDispatcher();
			return new Listener(manager);
		}

		private static void EnsureDispatcher() {
			// When Enqueue runs on a Java thread, the GameObject is left for a later call from the
			// main thread.
			if (sDispatcher == null && Thread.CurrentThread.ManagedThreadId == sMainThread) {
				GameObject go = new GameObject("NativeProxy");
				// Keeps delivery going across scene loads.
				UnityEngine.Object.DontDestroyOnLoad(go);
				sDispatcher = go.AddComponent<Dispatcher>();
			}
		}

		private static void Enqueue(Call call) {
			lock (sQueue) {
				sQueue.Enqueue(call);
			}
			EnsureDispatcher();
		}

		private static void Deliver() {
			while (true) {
				Call call;
				// The lock covers only the dequeue, so a callback can enqueue more calls, and this
				// same loop delivers them.
				lock (sQueue) {
					if (sQueue.Count == 0) {
						return;
					}
					call = sQueue.Dequeue();
				}
				MethodInfo method = call.manager.GetType().GetMethod(call.methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A callback is matched by name and argument count. On a mismatch it is logged and
				// dropped.
				if (method == null || method.GetParameters().Length != call.args.Length) {
					Debug.LogWarning("NativeProxy: " + call.manager.GetType().Name + " has no callback " + call.methodName);
					continue;
				}
				try {
					method.Invoke(call.manager, call.args);
				}
				catch (TargetInvocationException e) {
					// Logs the callback's own exception, then goes on with the next call.
					Debug.LogException(e.InnerException);
				}
			}
		}

		private struct Call {
			public object manager;
			public string methodName;
			public object[] args;
		}

		private class Listener : AndroidJavaProxy {

			private readonly object mManager;

			public Listener(object manager) : base(ListenerInterface) {
				mManager = manager;
			}

			public override AndroidJavaObject Invoke(string methodName, object[] args) {
				// Null args become empty so the argument count check in Deliver holds.
				Enqueue(new Call { manager = mManager, methodName = methodName, args = args ?? new object[0] });
				return null;
			}
		}

		private class Dispatcher : MonoBehaviour {

			void Update() {
				Deliver();
			}
		}
	}
}
