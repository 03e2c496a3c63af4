/*
 * Keeps a static handle to itself and plays named clips through a fixed pool of AudioSources on
 * the same GameObject. Awake sets the handle and fills empty pool slots; Play and PlayWithVolume
 * then pick an idle source, look up the clip by name and start it.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Utils/Sound/SoundManagerJS")]
public class SoundManagerJS : MonoBehaviour
{
    [NonSerialized]
    public static SoundManagerJS Instance;

    public AudioSource[] source;
    public AudioClip[] clips;

    public virtual void Awake()
    {
        // Awake overwrites Instance unconditionally, so the last SoundManagerJS to wake is the one
        // the static points at.
        Instance = this;
        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] == null)
            {
                // Empty slots get a new AudioSource, so the array length set in the inspector is
                // the pool size; a zero-length array means no sources.
                source[i] = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
            }
        }
    }

    public virtual void Play(string clip)
    {
        AudioSource audioObj = GetAvailableSource();
        if (audioObj != null)
        {
            // The clip is assigned even when the lookup returns null, so an unknown name still
            // clears the chosen source's previous clip.
            audioObj.clip = GetClip(clip);
            audioObj.volume = 1f;
            if (audioObj.clip != null)
            {
                audioObj.Play();
            }
        }
    }

    public virtual void PlayWithVolume(string clip, float volume)
    {
        AudioSource audioObj = GetAvailableSource();
        if (audioObj != null)
        {
            audioObj.clip = GetClip(clip);
            audioObj.volume = volume;
            if (audioObj.clip != null)
            {
                audioObj.Play();
            }
        }
    }

    public virtual AudioClip GetClip(string clip)
    {
        AudioClip result = null;

        // The scan never stops early, so with duplicate names the last match wins.
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i] != null && clips[i].name == clip)
                result = clips[i];
        }

        if (result == null)
            Debug.LogError("Unable to find clip by the name " + clip);

        return result;
    }

    public virtual AudioSource GetAvailableSource()
    {
        AudioSource result = null;
        // Keeps the last idle source found; with slots 0 and 2 idle, slot 2 is returned.
        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] != null && !source[i].isPlaying)
            {
                result = source[i];
            }
        }
        if (result == null)
            Debug.LogWarning("There are currently no available sources.");
        return result;
    }

    /// <summary>
    /// Returns the last source whose assigned clip has this name, whether or not it is playing, or
    /// null if none matches.
    /// </summary>
    public virtual AudioSource CurrentSource(string clip)
    {
        AudioSource result = null;
        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] != null && source[i].clip != null && source[i].clip.name == clip)
            {
                result = source[i];
            }
        }
        return result;
    }

    public virtual void Main()
    {
        Instance = (SoundManagerJS)FindObjectOfType(typeof(SoundManagerJS));
        if (Instance == null)
            Debug.Log("JavaScript sucks and doesn't seem to let me create a new GameObject if the instance is null :(");
    }
}
