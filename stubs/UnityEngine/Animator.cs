// Stand-in for UnityEngine.Animator (with AnimatorStateInfo) and AnimationCurve. Nothing is
// animated: an Animator records its parameters (a trigger stays set until reset, as no transition
// consumes it; every trigger set is also kept in order) and the state that Play/CrossFade, the
// host or a test put it in. An AnimationCurve evaluates its keys as Unity's (cubic Hermite).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string stateName;

		public float normalizedTime { get; internal set; }

		public bool IsName(string name)
		{
			return stateName != null && (name == stateName || name == "Base Layer." + stateName);
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		HashSet<string> triggers = new HashSet<string>();
		List<string> triggerHistory = new List<string>();
		string state;
		float stateTime;

		internal override void ResetRuntime()
		{
			bools = new Dictionary<string, bool>(bools);
			ints = new Dictionary<string, int>(ints);
			triggers = new HashSet<string>(triggers);
			triggerHistory = new List<string>();
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			triggerHistory.Add(name);
		}

		public void ResetTrigger(string name) { triggers.Remove(name); }

		/// <summary>Whether the trigger is set and not reset yet (the stand-in's record).</summary>
		public bool IsTriggerSet(string name) { return triggers.Contains(name); }

		/// <summary>Every trigger set, in order (the stand-in's record).</summary>
		public IList<string> TriggersSet { get { return triggerHistory.AsReadOnly(); } }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

		/// <summary>Puts the animator in the state, at the given point of it (its start if none).</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			state = stateName;
			stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}

		/// <summary>Only hash 0 comes from the game: the current state starts over.</summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateNameHash == 0 ? state : stateNameHash.ToString(), layer, normalizedTime);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateName, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = state, normalizedTime = stateTime };
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keyframes;

		public AnimationCurve(params Keyframe[] keys) { keyframes = keys.OrderBy(k => k.time).ToArray(); }

		/// <summary>Clamped before the first and after the last key; cubic Hermite between keys.</summary>
		public float Evaluate(float time)
		{
			if (keyframes.Length == 0) return 0f;
			if (time <= keyframes[0].time) return keyframes[0].value;
			Keyframe last = keyframes[keyframes.Length - 1];
			if (time >= last.time) return last.value;
			int i = 0;
			while (keyframes[i + 1].time < time) i++;
			Keyframe a = keyframes[i], b = keyframes[i + 1];
			float dt = b.time - a.time;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
