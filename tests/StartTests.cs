/*
 * Checks the game's start-up path: a GameStarter object loads the menu level, and one frame later
 * a _GameManager carries the sound and object managers, the version and the stored progress.
 * Escape then destroys added scenes, stops the music and requests the menu again. Program.Main
 * advances one frame per line read from standard input until input ends.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : WorldTest
{
    [Fact]
    public void GameStarterBringsUpTheGameManagerAndTheMenuAndEscapeQuitsToIt()
    {
        // Progress is seeded before start-up so the game manager's read of it can be checked.
        PlayerPrefs.SetInt("DeclassifiedSinglePlayerProgress", 3);
        new GameObject("GameStarter").AddComponent<GameStarter>();
        Assert.Equal("Menu", Application.loadedLevelName);
        Engine.Frame();

        GameObject gm = GameObject.Find("_GameManager");
        Assert.NotNull(gm.GetComponent<SoundManager>());
        Assert.NotNull(gm.GetComponent<ObjectManager>());
        Assert.Equal("2.0.0", GameManager.Instance.Version);
        Assert.Equal(3, GameManager.Instance.SinglePlayerProgress);

        var scene = new GameObject("Shoot");
        GameManager.Instance.AddScene(scene);
        SoundManager.Instance.Play("Boss_Demo", true);
        // Escape destroys scenes registered through AddScene, stops sounds, sets skipMenuIntro and
        // requests the menu a second time.
        Press(KeyCode.Escape);

        Assert.True(scene == null);
        Assert.Null(SoundManager.Instance.CurrentSource("Boss_Demo"));
        Assert.True(GameManager.Instance.skipMenuIntro);
        Assert.Equal(2, log.ToString().Split("Level requested: Menu").Length - 1);
    }

    [Fact]
    public void TheStartRunsAFrameALineUntilTheInputEnds()
    {
        TextReader stdin = Console.In;
        // Two lines, Escape and an empty one, give exactly two frames before the reader ends.
        Console.SetIn(new StringReader("Escape\n\n"));
        try
        {
            Program.Main();
        }
        finally
        {
            Console.SetIn(stdin);
        }

        Assert.Equal(2, Time.frameCount);
        Assert.Equal("Level requested: Menu\nGame manager up: _GameManager\nLevel requested: Menu\n", log.ToString().Replace("\r", ""));
    }
}
