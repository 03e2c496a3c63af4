/*
 * Exercises the sound manager's pool of audio sources in a freshly laid-out game world: which
 * source a clip lands on, how looping, stopping, clearing and fading act on a clip by name, and
 * what happens when a name is unknown or every source is busy. Each test builds the world with
 * Layout.Game, drives time with Frames and reads the pool directly through the source array.
 */
using UnityEngine;
using Xunit;

public class SoundTests : WorldTest
{
    [Fact]
    public void ClipsPlayOnTheLastFreeSourceAndStopByName()
    {
        Layout.Game();
        SoundManager sound = SoundManager.Instance;
        // The raw array is read by index; pool[7] is its last entry, and a new clip takes the
        // highest free index first.
        AudioSource[] pool = sound.source;

        sound.Play("Credits", true);
        // Credits already holds index 7, so Boss_Demo takes index 6, the next free one going down.
        sound.Play("Boss_Demo");
        Assert.True(pool[7].isPlaying && pool[7].loop && pool[7].clip.name == "Credits");
        Assert.True(pool[6].isPlaying && pool[6].clip.name == "Boss_Demo");
        Frames(120);
        Assert.True(pool[7].isPlaying);

        sound.Stop("Credits");
        Assert.False(pool[7].isPlaying);
        Assert.True(pool[6].isPlaying);
        // Stopping freed index 7, so the new clip reuses it, and without the loop flag it does not
        // loop.
        sound.Play("Victory_Theme");
        Assert.Equal("Victory_Theme", pool[7].clip.name);
        Assert.False(pool[7].loop);

        sound.StopAllSources();
        Assert.DoesNotContain(pool, s => s.isPlaying);
        // Stopping keeps each clip assigned, so its source is still found by name; only
        // ClearAllSources drops the clips.
        Assert.Same(pool[6], sound.CurrentSource("Boss_Demo"));
        sound.ClearAllSources();
        Assert.DoesNotContain(pool, s => s.clip != null);
    }

    [Fact]
    public void FadesActOnTheSourceOfTheirClip()
    {
        Layout.Game();
        SoundManager sound = SoundManager.Instance;
        sound.Play("Credits", true);
        sound.Play("Boss_Demo", true);
        AudioSource credits = sound.CurrentSource("Credits");

        sound.FadeOut("Credits", 0.25f);
        Frames(2);
        // Two frames take the volume from 1 to half; by four frames the source has stopped and its
        // volume is back at 1.
        Assert.Equal(0.5f, credits.volume, 3);
        Frames(2);
        Assert.False(credits.isPlaying);
        Assert.Equal(1f, credits.volume);
        Assert.Equal(1f, sound.CurrentSource("Boss_Demo").volume);
        // A fade-out on a source that is not playing leaves its volume untouched.
        sound.FadeOut("Credits", 0.25f);
        Frames(1);
        Assert.Equal(1f, credits.volume);

        // FadeIn starts playback at once and reaches full volume within four frames.
        sound.FadeIn("Credits", 0.5f);
        Assert.True(credits.isPlaying);
        Frames(1);
        Assert.Equal(0.5f, credits.volume, 3);
        Frames(3);
        Assert.Equal(1f, credits.volume);

        // A source stopped or cleared mid-fade plays its next clip at full volume, for good.
        sound.FadeOut("Credits", 0.25f);
        Frames(1);
        sound.Stop("Credits");
        sound.Play("Game_Over");
        // Game_Over reuses the source Credits left, since the stop freed it.
        Assert.Same(credits, sound.CurrentSource("Game_Over"));
        Frames(8);
        Assert.True(credits.isPlaying);
        Assert.Equal(1f, credits.volume);
        sound.FadeOut("Game_Over", 0.25f);
        Frames(1);
        sound.ClearAllSources();
        sound.Play("Credits", true);
        Frames(8);
        Assert.True(credits.isPlaying);
        Assert.Equal(1f, credits.volume);
    }

    [Fact]
    public void AnUnknownClipPlaysNothingAndAFullPoolWarns()
    {
        Layout.Game();
        SoundManager sound = SoundManager.Instance;

        sound.Play("Nope", true);
        Assert.Contains("Error: Unable to find clip by the name Nope", log.ToString());
        Assert.DoesNotContain(sound.source, s => s.isPlaying);

        // Filling every source raises no warning; only the next play does, and that clip gets no
        // source.
        for (int i = 0; i < sound.source.Length; i++) sound.Play("Credits");
        Assert.DoesNotContain("no available sources", log.ToString());
        sound.Play("Game_Over");
        Assert.Contains("Warning: There are currently no available sources.", log.ToString());
        Assert.Null(sound.CurrentSource("Game_Over"));
    }
}
