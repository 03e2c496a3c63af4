/*
 * Checks the game manager's scene registry. Roots that carry AddSceneOnLoad join gm.scenes in
 * creation order once a frame has run. The manager's delete calls remove registered scenes by
 * name, and its load calls set the requested level.
 */
using UnityEngine;
using Xunit;

public class SceneTests : WorldTest
{
    static GameObject Scene(string name)
    {
        // Registration happens through AddSceneOnLoad, so each test runs Engine.Frame before
        // relying on gm.scenes.
        var root = new GameObject(name);
        root.AddComponent<AddSceneOnLoad>();
        return root;
    }

    [Fact]
    public void RegisteredScenesAreDeletedByNameAndLevelsRequested()
    {
        GameManager gm = Layout.Game();
        GameObject menu = Scene("Menu"), shootA = Scene("Shoot"), shootB = Scene("Shoot"), boss = Scene("BossBattle");
        Engine.Frame();
        Assert.Equal(new[] { menu, shootA, shootB, boss }, gm.scenes);

        // Both roots named Shoot are gone, so deletion matches every scene with that name, not
        // just the first one.
        gm.LoadAndDelete("VersusBattle", "Shoot");
        Engine.Frame();
        Assert.True(shootA == null && shootB == null);
        Assert.Equal(new[] { menu, boss }, gm.scenes);
        Assert.Equal("VersusBattle", Application.loadedLevelName);

        gm.ReloadScene("BossBattle");
        Engine.Frame();
        Assert.True(boss == null);
        Assert.Equal("BossBattle", Application.loadedLevelName);

        GameObject end = Scene("End");
        Engine.Frame();
        gm.DeleteAllExcept("Menu");
        Engine.Frame();
        Assert.True(end == null && menu != null);

        gm.DeleteAll();
        Engine.Frame();
        Assert.True(menu == null);
        Assert.Empty(gm.scenes);
    }

    [Fact]
    public void DestroyingTheGameManagerDeletesItsScenes()
    {
        GameManager gm = Layout.Game();
        GameObject shoot = Scene("Shoot");
        Engine.Frame();

        // Destroying the manager itself, with no delete call, must also take its scenes and leave
        // GameManager.Instance pointing elsewhere.
        Object.Destroy(gm.gameObject);
        Engine.Frame();
        Engine.Frame();

        Assert.True(shoot == null);
        Assert.NotSame(gm, GameManager.Instance);
    }
}
