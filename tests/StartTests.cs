using UnityEngine;
using Xunit;

public class StartTests : WorldTest
{
    [Fact]
    public void GameStarterBringsUpTheGameManagerAndTheMenuAndEscapeQuitsToIt()
    {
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
        Press(KeyCode.Escape);

        Assert.True(scene == null);
        Assert.Null(SoundManager.Instance.CurrentSource("Boss_Demo"));
        Assert.True(GameManager.Instance.skipMenuIntro);
        Assert.Equal(2, log.ToString().Split("Level requested: Menu").Length - 1);
    }
}
