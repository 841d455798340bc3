using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The songs of the mini game: one is picked at random; its lead guitar plays and its note times
/// (seconds from the first stroke) are where the coins must be hit.
/// </summary>
public class MiniGamePatternManager : MonoBehaviour
{
	[Serializable]
	public class Pattern
	{
		public SoundClip leadGuitar;
		public float[] spawnTimes;
	}

	[SerializeField]
	private Pattern[] patterns = new Pattern[0];

	/// <summary>Without patterns set, a beat every beatTime from firstBeat is used, noteCount times.</summary>
	[SerializeField]
	private float firstBeat = 2f;

	[SerializeField]
	private float beatTime = 0.5f;

	[SerializeField]
	private int noteCount = 32;

	private Pattern pattern;

	Pattern GetPattern()
	{
		if (pattern == null)
		{
			if (patterns.Length > 0)
			{
				pattern = patterns[UnityEngine.Random.Range(0, patterns.Length)];
			}
			else
			{
				pattern = new Pattern();
				pattern.leadGuitar = SoundClip.MusicMiniGame1;
				pattern.spawnTimes = new float[noteCount];
				for (int i = 0; i < noteCount; i++)
				{
					pattern.spawnTimes[i] = firstBeat + i * beatTime;
				}
			}
		}
		return pattern;
	}

	public SoundClip GetLeadGuitar()
	{
		return GetPattern().leadGuitar;
	}

	/// <summary>A new list on every call; the caller changes it.</summary>
	public List<float> GetSpawnTimes()
	{
		return new List<float>(GetPattern().spawnTimes);
	}
}
