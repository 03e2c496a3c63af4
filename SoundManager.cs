using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game manager's sound player, on SoundManagerJS's pool of sources: a clip is found by name
/// and played on a free source, and the calls below act on the source that holds a clip.
/// </summary>
[AddComponentMenu("Utils/Sound/SoundManager")]
public class SoundManager : SoundManagerJS
{
    static SoundManager mInstance;

    // Volume change per frame of each fading source: below 0 fades out, above 0 fades in.
    Dictionary<AudioSource, float> mFades = new Dictionary<AudioSource, float>();

    public static new SoundManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = GMBase.InstanceBase.GetComponent<SoundManager>();

            return mInstance;
        }
    }

    public override void Play(string clip)
    {
        Play(clip, false);
    }

    public void Play(string clip, bool loop)
    {
        AudioSource source = GetAvailableSource();
        if (source != null)
        {
            StopSource(source);
            source.clip = GetClip(clip);
            source.loop = loop;
            if (source.clip != null)
                source.Play();
        }
    }

    public void Stop(string clip)
    {
        AudioSource source = CurrentSource(clip);
        if (source != null)
            StopSource(source);
    }

    public void StopAllSources()
    {
        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] != null)
                StopSource(source[i]);
        }
    }

    public void ClearAllSources()
    {
        StopAllSources();

        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] != null)
                source[i].clip = null;
        }
    }

    public void FadeOut(string clip, float step)
    {
        AudioSource source = CurrentSource(clip);
        if (source != null && source.isPlaying)
            mFades[source] = -step;
    }

    public void FadeIn(string clip, float step)
    {
        AudioSource source = CurrentSource(clip);
        // A clip that isn't playing starts silent and rises from there.
        if (source == null || !source.isPlaying)
        {
            if (source == null)
                Play(clip);

            source = CurrentSource(clip);
            if (source != null)
            {
                source.volume = 0f;
                source.Play();
            }
        }

        if (source != null)
            mFades[source] = step;
    }

    void Update()
    {
        foreach (AudioSource source in new List<AudioSource>(mFades.Keys))
        {
            source.volume = Mathf.Clamp01(source.volume + mFades[source]);

            if (source.volume <= 0f)
            {
                StopSource(source);
            }
            else if (source.volume >= 1f)
            {
                mFades.Remove(source);
            }
        }
    }

    // A stopped source drops its fade and goes back to the pool at full volume for the next clip.
    void StopSource(AudioSource source)
    {
        source.Stop();
        source.volume = 1f;
        mFades.Remove(source);
    }
}
