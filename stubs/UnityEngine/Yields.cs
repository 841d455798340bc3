// Stand-ins for what a Unity coroutine may yield: WaitForSeconds (scaled time),
// WaitForFixedUpdate, WaitForEndOfFrame, and the AsyncOperation of a scene load.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal float until;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Completes once its scene is loaded, at the end of the frame it was asked in.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;

		public bool isDone { get; internal set; }

		public float progress { get { return isDone ? 1f : 0f; } }

		public bool allowSceneActivation = true;
	}
}
