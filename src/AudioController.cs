using System.Collections;
using UnityEngine;

/// <summary>
/// The game's sound facade over Master Audio: clips, vocals and buses by the game's enums, with
/// names looked up through AudioHelper.
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController Instance;

    void Awake()
    {
        Instance = this;
        Init();
    }

    public void Init()
    {
        AudioHelper.Init();
    }

    /// <summary>Plays a clip after delay seconds; a volume of -1 plays at full volume.</summary>
    public void PlaySound(SoundClip clip, Transform follow = null, float delay = 0f, float volume = -1f)
    {
        MasterAudio.PlaySound(AudioHelper.GetSound(clip), volume < 0f ? 1f : volume, null, delay);
    }

    /// <summary>Plays a voice clip of the player's gender; index -1 picks one at random.</summary>
    public void PlayVocal(VocalClip clip, int index = -1, float volume = 1f)
    {
        MasterAudio.PlaySound(AudioHelper.GetVocal(clip, GameController.Instance.GetPlayerGender(), index), volume);
    }

    public void StopSound(SoundClip clip)
    {
        MasterAudio.StopAllOfSound(AudioHelper.GetSound(clip));
    }

    /// <summary>Fades the bus to volume over duration seconds, starting after delay seconds.</summary>
    public void FadeBusToVolume(AudioBus bus, float volume, float duration = 1f, float delay = 0f)
    {
        if (delay > 0f)
        {
            StartCoroutine(FadeBusDelayed(bus, volume, duration, delay));
            return;
        }
        MasterAudio.FadeBusToVolume(bus.ToString(), volume, duration);
    }

    IEnumerator FadeBusDelayed(AudioBus bus, float volume, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);
        MasterAudio.FadeBusToVolume(bus.ToString(), volume, duration);
    }

    /// <summary>Puts every bus back to full volume.</summary>
    public void ResetAllBusses()
    {
        foreach (AudioBus bus in System.Enum.GetValues(typeof(AudioBus)))
        {
            MasterAudio.SetBusVolumeByName(bus.ToString(), 1f);
        }
    }
}
