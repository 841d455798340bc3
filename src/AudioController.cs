using System.Collections;
using UnityEngine;

/// <summary>
/// The game's sound facade over Master Audio: clips, vocals and buses by the game's enums, with
/// names looked up through AudioHelper.
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController Instance;

    /// <summary>True while the guitar-scrape loop plays.</summary>
    public bool guitarScrape;

    // Semitone steps of a major pentatonic scale, so piano keys never sound out of tune together.
    static readonly int[] pianoSteps = { 0, 2, 4, 7, 9, 12 };

    MusicPlaylist currentPlaylist;
    bool musicPlaying;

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

    /// <summary>
    /// Coroutine that plays a clip after delay seconds. A volume above 1 is read as a percentage,
    /// as the mini game's gauge gives it.
    /// </summary>
    public IEnumerator PlaySoundDelayed(SoundClip clip, float delay, float volume)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        PlaySound(clip, null, 0f, Mathf.Clamp01(volume > 1f ? volume / 100f : volume));
    }

    /// <summary>Plays a voice clip of the player's gender; index -1 picks one at random.</summary>
    public void PlayVocal(VocalClip clip, int index = -1, float volume = 1f)
    {
        MasterAudio.PlaySound(AudioHelper.GetVocal(clip, GameController.Instance.GetPlayerGender(), index), volume);
    }

    /// <summary>Plays the piano clip at a random note of the scale.</summary>
    public void PlayPianoSound(SoundClip clip)
    {
        int step = pianoSteps[Random.Range(0, pianoSteps.Length)];
        MasterAudio.PlaySound(AudioHelper.GetSound(clip), 1f, Mathf.Pow(2f, step / 12f));
    }

    public void StopSound(SoundClip clip)
    {
        MasterAudio.StopAllOfSound(AudioHelper.GetSound(clip));
    }

    public void PauseSound(SoundClip clip)
    {
        MasterAudio.PauseSoundGroup(AudioHelper.GetSound(clip));
    }

    public void FadeSound(SoundClip clip, float volume, float duration)
    {
        MasterAudio.FadeSoundGroupToVolume(AudioHelper.GetSound(clip), volume, duration);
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

    /// <summary>Sets the bus volume at once; unpause also lets a paused bus play again.</summary>
    public void SetBusVolume(AudioBus bus, float volume, bool unpause = false)
    {
        if (unpause)
        {
            MasterAudio.UnpauseBus(bus.ToString());
        }
        MasterAudio.SetBusVolumeByName(bus.ToString(), volume);
    }

    /// <summary>Puts every bus back to full volume.</summary>
    public void ResetAllBusses()
    {
        foreach (AudioBus bus in System.Enum.GetValues(typeof(AudioBus)))
        {
            MasterAudio.SetBusVolumeByName(bus.ToString(), 1f);
        }
    }

    /// <summary>Starts the playlist, unless it already plays.</summary>
    public void PlayMusic(MusicPlaylist playlist)
    {
        if (musicPlaying && currentPlaylist == playlist)
        {
            return;
        }
        currentPlaylist = playlist;
        musicPlaying = true;
        MasterAudio.StartPlaylist(AudioHelper.GetPlaylist(playlist));
    }

    public void PlayNextClip()
    {
        MasterAudio.TriggerNextPlaylistClip();
    }

    public void PauseMusic()
    {
        MasterAudio.PausePlaylist();
    }

    public void ResumeMusic()
    {
        MasterAudio.UnpausePlaylist();
    }

    public void FadeMusic(float volume, float duration = 1f)
    {
        MasterAudio.FadePlaylistToVolume(volume, duration);
    }

    /// <summary>The player's sound volume setting, 0 to 1.</summary>
    public float GetSoundVolume()
    {
        return MasterAudio.MasterVolumeLevel;
    }
}
