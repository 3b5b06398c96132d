// Stand-in for the third-party audio toolkit's AudioController: nothing is heard; it keeps which
// audio items were started and not stopped, and the category volumes, and logs each start and
// volume (`AudioController: play ID`, `AudioController: CATEGORY volume V`).
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    static readonly HashSet<string> playing = new HashSet<string>();
    static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
    static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();

    public static void Play(string audioID)
    {
        Debug.Log("AudioController: play " + audioID);
        playing.Add(audioID);
    }

    public static void Play(string audioID, Transform parentObj)
    {
        Play(audioID);
    }

    public static void Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume)
    {
        Play(audioID);
    }

    public static void PlayMusic(string audioID)
    {
        Play(audioID);
    }

    public static bool IsPlaying(string audioID)
    {
        return playing.Contains(audioID);
    }

    public static void Stop(string audioID)
    {
        playing.Remove(audioID);
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        Debug.Log("AudioController: " + name + " volume " + volume);
        categoryVolumes[name] = volume;
    }

    public static AudioItem GetAudioItem(string audioID)
    {
        AudioItem item;
        if (!items.TryGetValue(audioID, out item)) items[audioID] = item = new AudioItem { Name = audioID };
        return item;
    }
}

public class AudioItem
{
    public string Name;
    public AudioSubItem[] subItems = { new AudioSubItem() };

    public void ResetSequence()
    {
    }
}

public class AudioSubItem
{
    public bool RandomStartPosition = true;
}
