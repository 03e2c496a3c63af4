/*
 * Builds Shoot-scene objects in code and steps them frame by frame. The tests cover enemy
 * movement, health and damage, projectile lifetimes, the minion and its bar, tween-path waves, the
 * HUD, item drops and buffs, and the camera helpers. ShootLayout wires components the way the
 * scene does: Stage makes the inactive root with the Earth at x -600 and population 4. Each test
 * adds its objects before SetActive(true), so their startup runs with everything in place. Hit and
 * Touch stand in for physics by sending OnCollisionEnter directly, so damage is readable right
 * after the call without a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static ShootLayout;
using Boom = EnemyBlowup.BoomType;

// The Shoot scene's objects as the scene holds them.
public static class ShootLayout
{
    // The "Shoot" root with its upgrades and the Earth (population 4), inactive.
    public static GameObject Stage()
    {
        // Called for its side effect: the HUD hands the Earth's health on to GameManager.Instance,
        // so a manager must exist.
        Layout.Game();
        GameObject shoot = Layout.Root("Shoot");
        shoot.AddComponent<PlayerProjectileUpgrades>().collectible = Template("Upgrade");
        // The Earth sits 600 units left of the root, and its PlayerHealth is what the HUD tests
        // read.
        GameObject earth = With(Layout.Child(shoot, "Earth", -600f), typeof(Collider), typeof(PlayerController));
        earth.tag = "Earth";
        PlayerHealth health = earth.AddComponent<PlayerHealth>();
        // Both values are set to 4, so each point lost shows as a quarter; one enemy contact
        // leaves 3/4 = 0.75.
        health.population = health.maxPopulation = 4;
        return shoot;
    }

    public static GameObject With(GameObject go, params System.Type[] types)
    {
        foreach (System.Type t in types) go.AddComponent(t);
        return go;
    }

    // An inactive object that Instantiate copies, as a prefab.
    public static GameObject Template(string name, params System.Type[] types)
    {
        var go = new GameObject(name);
        // Kept inactive so the template never runs its own scripts; the tests look for the copies
        // by their "(Clone)" names.
        go.SetActive(false);
        return With(go, types);
    }

    public static EnemyBlowup Enemy(GameObject parent, string name, Boom type, float x = 0f, float y = 0f)
    {
        // An enemy carries a Rigidbody and Collider besides its EnemyBlowup, and is placed at x, y
        // under the parent.
        return Blowup(With(Layout.Child(parent, name, x, y), typeof(Rigidbody), typeof(Collider)), type);
    }

    public static EnemyBlowup Blowup(GameObject go, Boom type)
    {
        EnemyBlowup e = go.AddComponent<EnemyBlowup>();
        // changeHealth picks the starting health: per the health test, Comet gives 2 and Moon
        // gives 3, while Max keeps whatever health the test assigns.
        e.changeHealth = type;
        // Each enemy gets its own explosion template; the first test finds the clone under the
        // root and sees DestroyAfterTime remove it after about four seconds.
        e.explosion = Template("Explosion", typeof(DestroyAfterTime));
        return e;
    }

    public static BarValueInterpolator Bar(GameObject parent, float x, float y, float amount)
    {
        var b = Layout.Add<BarValueInterpolator>(parent, "Bar", x, y);
        b.bar = b.gameObject.AddComponent<UIProgressBar>();
        b.amount = amount;
        return b;
    }

    // Contacts as the physics delivers them: with that object, or with new ones of those tags.
    public static void Touch(Component target, Component other)
    {
        // The Collision is built from the other object's Collider, so other must have one;
        // SendMessage reaches every script on target, as a physics contact would.
        target.gameObject.SendMessage("OnCollisionEnter", new Collision(other.GetComponent<Collider>()));
    }

    public static void Hit(Component target, params string[] tags)
    {
        // Each tag gets a fresh object, so a repeated tag counts as a separate contact.
        foreach (string tag in tags) Touch(target, new GameObject(tag) { tag = tag }.AddComponent<Collider>());
    }

    public static MinionController Minion(GameObject shoot, out MinionHUD hud)
    {
        GameObject m = With(Layout.Child(shoot, "Minion", 400f, 100f), typeof(Rigidbody));
        // Boom.Max keeps the health of 4 set below, so one stage-1 hit leaves 3/4 on the bar.
        EnemyBlowup blowup = Blowup(m, Boom.Max);
        blowup.health = 4;
        blowup.dontRotate = true;
        MinionController c = m.AddComponent<MinionController>();
        c.enemyBlowup = blowup;
        c.movement = m.AddComponent<MinionMovement>();
        c.projectile = Layout.Add<ShootProjectile>(m, "Gun", -40f);
        c.projectile.projectile = Template("minion shot", typeof(Rigidbody), typeof(DestroyProjectile));
        hud = Layout.Add<MinionHUD>(shoot, "MinionBar");
        // The bar starts at x 14 with amount 0; the minion tests see it slide in from there and
        // back to 14 once the minion is gone.
        hud.healthBar = Bar(hud.gameObject, 14f, 0f, 0f);
        return c;
    }

    public static HUD Hud(GameObject shoot)
    {
        HUD hud = Layout.Add<HUD>(shoot, "HUD");
        // Mover starts at y 10.6, the position the HUD returns to when its end slide finishes; the
        // intro brings it down to 9.25.
        hud.mover = Layout.Child(hud.gameObject, "Mover", 0f, 10.6f).transform;
        hud.healthBar = Bar(hud.mover.gameObject, 0f, 0f, 1f);
        return hud;
    }

    public static GameObject PathEnemy()
    {
        GameObject e = Template("Enemy", typeof(Rigidbody), typeof(Collider), typeof(EnemyMovement));
        // destroyOnContact, as the mine in the health test shows, lets a single contact remove the
        // enemy whatever its health.
        Blowup(e, Boom.Max).destroyOnContact = true;
        return e;
    }
}

public class ShootTests : WorldTest
{
    [Fact]
    public void EnemiesFlyTakeHitsAndExplodeAndShotsLeave()
    {
        var shoot = Stage();
        EnemyBlowup rock = Enemy(shoot, "Asteroid", Boom.Comet, 500f, 200f);
        EnemyBlowup toxic = Enemy(shoot, "Toxic", Boom.Moon, 400f, -400f);
        var flying = rock.gameObject.AddComponent<EnemyMovement>();
        var aiming = toxic.gameObject.AddComponent<EnemyMovement>();
        // The Toxic type aims instead of flying straight: from (400,-400) toward the Earth at
        // (-600,0) the step is (-1000,400), so moved.y / moved.x must be -0.4, while the rock
        // keeps y 200.
        aiming.enemyType = EnemyMovement.EnemyType.Toxic;
        var martians = Layout.Add<DestroyBlueMartians>(shoot, "Martians");
        martians.martianOne = toxic.gameObject;
        martians.martianTwo = rock.gameObject;
        // Moving right at 900, the shot passes the right edge during the 30 frames and removes
        // itself; the edges test puts that edge near x 790.
        var shot = Layout.Add<DestroyProjectile>(shoot, "Shot", 500f);
        shot.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(900f, 0f, 0f);
        shoot.SetActive(true);
        flying.Begin();
        aiming.Begin();
        Frames(30);
        Assert.InRange(rock.transform.position.x, 300f, 375f);
        Assert.Equal(200f, rock.transform.position.y);
        var moved = toxic.transform.position - new Vector3(400f, -400f, 0f);
        Assert.InRange(moved.x, -187f, -115f);
        Assert.Equal(-0.4f, moved.y / moved.x, 3);
        Assert.True(shot == null);

        // Moon health starts at 3: the Earth contact takes 1 (3 to 2), then the stage-2 shot takes
        // the remaining 2, so the Toxic blows up and leaves an Explosion clone under the root.
        Hit(toxic, "Earth");
        Assert.Equal(2, toxic.health);
        Hit(toxic, "Projectile_Stage2");
        Frames(2);
        var boom = shoot.transform.FindChild("Explosion(Clone)");
        // martians survives while rock is still alive, because it needs both martianOne and
        // martianTwo gone.
        Assert.True(toxic == null && boom != null && martians != null);
        var blown = Time.time;
        RunUntil(() => boom == null);
        Assert.InRange(Time.time - blown, 3.95f, 4.05f);
        // The rock flies on until it is gone; a frame later DestroyBlueMartians finds both
        // martians missing and removes itself.
        RunUntil(() => rock == null, 2f);
        Engine.Frame();
        Assert.True(martians == null);
    }

    [Fact]
    public void HealthGoesByEnemyTypeAndDamageByProjectileStage()
    {
        var shoot = Stage();
        EnemyBlowup comet = Enemy(shoot, "Comet", Boom.Comet), moon = Enemy(shoot, "Moon", Boom.Moon);
        EnemyBlowup rock = Enemy(shoot, "Rock", Boom.Max), mine = Enemy(shoot, "Mine", Boom.Max);
        // With Boom.Max the assigned 5 stays, while Comet and Moon set their own 2 and 3.
        rock.health = mine.health = 5;
        mine.destroyOnContact = true;
        shoot.SetActive(true);
        Engine.Frame();
        Assert.Equal(new[] { 2, 3, 5 }, new[] { comet.health, moon.health, rock.health });

        // The stage-2 hit takes 2 (5 to 3), and an Untagged contact does nothing.
        Hit(rock, "Projectile_Stage2", "Untagged");
        Assert.Equal(3, rock.health);
        // Trigger contacts arrive through OnTriggerEnter rather than OnCollisionEnter; together
        // with the stage-1 hit after them, they take the rock from 3 to 1.
        foreach (string tag in new[] { "Earth", "MOON" }) rock.gameObject.SendMessage("OnTriggerEnter", new GameObject() { tag = tag }.AddComponent<Collider>());
        Hit(rock, "Projectile_Stage1");
        // A stage-1 hit takes 1 of the comet's 2, and the stage-3 hit removes all 3 of the moon's
        // health, so damage equals the stage number.
        Hit(comet, "Projectile_Stage1");
        Hit(moon, "Projectile_Stage3");
        // The mine goes on a single Earth contact despite its 5 health, because destroyOnContact
        // is set.
        Hit(mine, "Earth");
        Engine.Frame();
        Assert.Equal(new[] { 1, 1 }, new[] { rock.health, comet.health });
        Assert.True(moon == null && mine == null && rock != null);
    }

    [Fact]
    public void ShotsPassThroughTheirOwnKindOnlyAndGoAtTheEdges()
    {
        var shoot = Stage();
        var martian = Layout.Add<DestroyProjectile>(shoot, "martian shot");
        var minion = Layout.Add<DestroyProjectile>(shoot, "minion shot");
        var plain = Layout.Add<DestroyProjectile>(shoot, "Shot");
        var onPath = Layout.Add<DestroyProjectile>(shoot, "Path shot", 790f);
        onPath.movementType = DestroyProjectile.MovementType.TweenPath;
        // These are (x, y) pairs: right (790,0), left (-810,0), top (0,910) and bottom (0,-910); a
        // plain shot placed at any of them is gone within two frames.
        float[] edges = { 790f, 0f, -810f, 0f, 0f, 910f, 0f, -910f };
        var gone = Enumerable.Range(0, 4).Select(i => Layout.Add<DestroyProjectile>(shoot, "Shot", edges[2 * i], edges[2 * i + 1])).ToArray();
        shoot.SetActive(true);
        // Each shot ignores contacts tagged as its own kind: the martian shot ignores martians and
        // martianblast, and the minion shot ignores minion1 and minion2.
        Hit(martian, "martians", "martianblast");
        Hit(minion, "minion1", "minion2");
        Frames(2);
        Assert.True(martian != null && minion != null && onPath != null);
        Assert.All(gone, s => Assert.True(s == null));

        // Crossed over, the same tags do remove them, and the plain shot goes on a projectile
        // contact.
        Hit(martian, "minion1");
        Hit(minion, "martians");
        Hit(plain, "Projectile_Stage1");
        // The TweenPath shot survives at x 790, where plain shots go, but moving it to -810, the
        // left edge, removes it.
        onPath.transform.localPosition = new Vector3(-810f, 0f, 0f);
        Engine.Frame();
        Assert.True(martian == null && minion == null && plain == null && onPath == null);
    }

    [Fact]
    public void MinionFliesInFightsAndItsBarFollowsAndLeaves()
    {
        var shoot = Stage();
        var minion = Minion(shoot, out MinionHUD hud);
        shoot.SetActive(true);
        // Before SetMinion the minion holds its start of x 400 for ten frames.
        Frames(10);
        Assert.Equal(400f, minion.transform.localPosition.x);

        hud.SetMinion(minion.gameObject);
        // After SetMinion it flies in and fires: at the first shot it is between 350 and 360, and
        // the shot moves at speed 400.
        RunUntil(() => GameObject.Find("minion shot(Clone)") != null);
        Assert.InRange(minion.transform.localPosition.x, 350f, 360f);
        Assert.Equal(400f, GameObject.Find("minion shot(Clone)").GetComponent<Rigidbody>().velocity.magnitude, 2);
        // Split yields one more piece than there are occurrences, so comparing counts before and
        // after shows exactly one new "New BattleState" entry within 301 frames.
        var patterns = log.ToString().Split("New BattleState").Length;
        Frames(301);
        Assert.Equal(patterns + 1, log.ToString().Split("New BattleState").Length);

        // A stage-1 hit takes 1 of 4 health, so the bar's target amount is 3/4 = 0.75 a frame
        // later, while the shown value falls toward it over later frames.
        Hit(minion, "Projectile_Stage1");
        Engine.Frame();
        Assert.Equal(0.75f, hud.healthBar.amount);
        RunUntil(() => hud.healthBar.bar.Value <= 0.75f);
        // Stage 3 removes the remaining 3 health; the minion logs its destruction, and the bar
        // slides back out to x 14.
        Hit(minion, "Projectile_Stage3");
        Frames(2);
        Assert.True(minion == null);
        Assert.Contains("Minion destroyed", log.ToString());
        RunUntil(() => hud.healthBar.transform.localPosition.x == 14f);
    }

    [Fact]
    public void MinionFightsOnlyAfterItsIntroAndItsBarsIntro()
    {
        var shoot = Stage();
        var minion = Minion(shoot, out MinionHUD hud);
        shoot.SetActive(true);
        hud.SetMinion(minion.gameObject);
        var bar = hud.healthBar.transform;
        // The movement intro finishes first with the bar still at 14; over the next 30 frames the
        // bar slides to 12.8 while its value is still under 1.
        RunUntil(() => minion.movement.IsDoneIntro);
        Assert.Equal(14f, bar.localPosition.x);
        Frames(30);
        Assert.Equal(12.8f, bar.localPosition.x, 3);
        Assert.True(hud.healthBar.bar.Value < 1f);
        // Neither the minion nor its gun may fight until the HUD's own intro ends; two frames
        // after that, canShoot and IsDoneIntro are both set.
        Assert.False(minion.projectile.canShoot || hud.IsDoneIntro || minion.IsDoneIntro);
        RunUntil(() => hud.IsDoneIntro);
        Frames(2);
        Assert.True(minion.projectile.canShoot && minion.IsDoneIntro);
    }

    [Fact]
    public void WaveMovesItsTargetsAlongThePathOneAfterAnotherAndEnds()
    {
        var shoot = Stage();
        shoot.SetActive(true);
        var paths = TweenPathController.Instance;
        paths.StartPath(shoot.transform, TweenPathController.PATH_LINE, PathEnemy(), 0.01f, 0.1f);
        var wave = paths.CurrentPathHandler;
        var targets = wave.tweenPath.target.ToArray();
        // PATH_LINE lines three targets up at x 700, 850 and 1000, 150 apart. After 15 frames the
        // first two have moved to about 460 and 620 while the third still waits at 1000, so
        // targets launch in turn.
        Assert.Equal(new[] { 700f, 850f, 1000f }, targets.Select(t => t.transform.position.x));
        Frames(15);
        Assert.Equal(460f, targets[0].transform.position.x, 0);
        Assert.Equal(620f, targets[1].transform.position.x, 0);
        Assert.Equal(1000f, targets[2].transform.position.x);

        // When the path completes all its targets are gone, and 31 frames later the handler itself
        // is destroyed.
        RunUntil(() => wave.tweenPath.PathCompleted);
        Assert.All(targets, t => Assert.True(t == null));
        Frames(31);
        Assert.True(wave == null);
    }

    [Fact]
    public void WaveEndsWhenShotDownRepeatsAsToldAndLaunchesSpacedTargets()
    {
        var shoot = Stage();
        shoot.SetActive(true);
        var enemy = PathEnemy();
        var paths = TweenPathController.Instance;
        // An empty path name is refused: an error is logged and no handler is made.
        paths.StartPath(shoot.transform, "", enemy, 0.01f, 0.1f);
        Assert.Contains("Error: Path directory is null! Path not instantiated", log.ToString());
        Assert.Null(paths.CurrentPathHandler);

        paths.StartPath(shoot.transform, TweenPathController.PATH_WAVE, enemy, 0.005f, 0.06f);
        var wave = paths.CurrentPathHandler.tweenPath;
        Frames(10);
        // Shooting every target ends the wave within three frames, without waiting for the path to
        // run out.
        foreach (GameObject t in wave.target.ToArray()) Hit(t.transform, "Projectile_Stage1");
        Frames(3);
        Assert.True(wave.PathCompleted);

        // The trailing true makes the path repeat, and SetRepeatCount(1) bounds it: a fresh first
        // target appears, then the path completes with no targets left.
        paths.StartPath(shoot.transform, TweenPathController.PATH_LINE, enemy, 0.02f, 0.1f, true);
        paths.CurrentPathHandler.SetRepeatCount(1);
        var line = paths.CurrentPathHandler.tweenPath;
        var first = line.target[0];
        RunUntil(() => line.target.Count > 0 && line.target[0] != first);
        Assert.False(line.PathCompleted);
        RunUntil(() => line.PathCompleted);
        Assert.Empty(line.target);

        paths.StartPath(shoot.transform, TweenPathController.PATH_WAVE_SEQ, enemy, 0.02f, 0.1f);
        var seq = paths.CurrentPathHandler.tweenPath;
        // shotTargets holds one flag per target of PATH_WAVE_SEQ, set as each is launched; the
        // second flag is still unset when the first is set, so launches are spaced.
        RunUntil(() => seq.shotTargets[0]);
        Assert.False(seq.shotTargets[1]);
        Frames(15);
        // The first launched target is already gone 15 frames later.
        Assert.True(seq.target[0] == null);
        RunUntil(() => seq.shotTargets[2]);
        Assert.False(seq.PathCompleted);
        RunUntil(() => seq.PathCompleted, 3f);

        // Shot down mid-launch, a repeating spaced wave starts over with none of its targets launched.
        paths.StartPath(shoot.transform, TweenPathController.PATH_WAVE_SEQ, enemy, 0.02f, 0.1f, true);
        seq = paths.CurrentPathHandler.tweenPath;
        RunUntil(() => seq.shotTargets[0]);
        foreach (GameObject t in seq.target.ToArray()) Hit(t.transform, "Projectile_Stage1");
        Frames(20);
        Assert.Equal(new[] { false, false, false }, seq.shotTargets);
    }

    [Fact]
    public void HudSlidesInFollowsTheEarthHandsItsHealthOnAndSlidesOut()
    {
        var shoot = Stage();
        var hud = Hud(shoot);
        // The asteroid sits at x -550, beside the Earth at -600.
        EnemyBlowup enemy = Enemy(shoot, "Asteroid", Boom.Comet, -550f);
        shoot.SetActive(true);
        hud.SetIsIntro();
        RunUntil(() => hud.IsDoneIntro);
        Assert.Equal(9.25f, hud.mover.localPosition.y);

        hud.SetIsShoot();
        var earth = GameObject.Find("Earth").transform;
        // Contact is delivered both ways, as physics would deliver it, yet the Earth loses only
        // one point in total, 4 to 3, giving 0.75.
        Touch(earth, enemy);
        Touch(enemy, earth);
        Engine.Frame();
        Assert.Equal(0.75f, hud.population);
        // The HUD's fraction is also handed to GameManager.Instance.playerHealthFromShoot.
        Assert.Equal(0.75f, GameManager.Instance.playerHealthFromShoot);
        RunUntil(() => hud.healthBar.bar.Value <= 0.75f);

        // SetIsEnd slides the mover back up to its start of 10.6.
        hud.SetIsEnd();
        RunUntil(() => hud.IsDoneEnd);
        Assert.Equal(10.6f, hud.mover.localPosition.y);
    }

    [Fact]
    public void HudShowsTheEarthsFractionNeverBelowNothingAndClimbsWithRegen()
    {
        var shoot = Stage();
        var hud = Hud(shoot);
        EnemyBlowup enemy = Enemy(shoot, "Asteroid", Boom.Comet);
        var earth = shoot.GetComponentInChildren<PlayerHealth>();
        earth.population = 1;
        earth.maxPopulation = 3;
        shoot.SetActive(true);
        hud.SetIsShoot();
        Engine.Frame();
        // The HUD shows population / maxPopulation, here 1/3.
        Assert.Equal(1f / 3f, hud.population);

        // A player projectile hitting the Earth does no damage.
        Hit(earth, "Projectile_Stage1");
        Assert.Equal(1, earth.population);
        // Two enemy contacts at population 1 stop at 0 rather than -1, and the bar's target
        // becomes 0.
        Touch(earth, enemy);
        Touch(earth, enemy);
        Engine.Frame();
        Assert.Equal(0, earth.population);
        Assert.Equal(0f, hud.healthBar.amount);
        RunUntil(() => hud.healthBar.bar.Value == 0f);

        // With regenHealth on and population set to 2, the bar climbs to at least 2/3.
        earth.population = 2;
        earth.regenHealth = true;
        RunUntil(() => hud.healthBar.bar.Value >= 2f / 3f);
    }

    [Fact]
    public void DropsAppearWhereTheEnemyWasAndBuffsCountUpAndDown()
    {
        var shoot = Stage();
        EnemyBlowup a = Enemy(shoot, "A", Boom.Comet, 100f, 50f), b = Enemy(shoot, "B", Boom.Comet, -200f, 300f);
        a.destroyOnContact = b.destroyOnContact = true;
        shoot.SetActive(true);
        Frames(2);
        // Each seed fixes the drop kind: the first enemy leaves a HealthBuff and the second an
        // Upgrade, each at that enemy's own local position.
        Random.InitState(6);
        Hit(a, "Earth");
        Random.InitState(1);
        Hit(b, "Earth");
        Engine.Frame();
        Assert.Equal(new Vector3(100f, 50f, 0f), shoot.transform.FindChild("HealthBuff(Clone)").localPosition);
        Assert.Equal(new Vector3(-200f, 300f, 0f), shoot.transform.FindChild("Upgrade(Clone)").localPosition);

        var items = ItemManager.Instance;
        // Two health buffs and one attack buff are added, so using one of each leaves 1 and 0.
        items.AddHealthBuff(2);
        items.AddAttackBuff(1);
        var boss = Template("BossBattle");
        var battle = boss.AddComponent<BattleController>();
        battle.playerBar = boss.AddComponent<BarValueInterpolator>();
        // The health buff raises the player bar's amount from 0.5 to 0.6, and the attack buff sets
        // damageModifier to 1.4.
        battle.playerBar.amount = 0.5f;
        items.UseHealthBuff(battle);
        items.UseAttackBuff(battle);
        Assert.Equal(new[] { 1, 0 }, new[] { items.GetNumHealthBuffs(), items.GetNumAttackBuffs() });
        Assert.Equal(0.6f, battle.playerBar.amount, 5);
        Assert.Equal(1.4f, battle.damageModifier);
    }

    [Fact]
    public void SceneHelpersKeepOneListenerAndBgCameraTurnItAndStepBars()
    {
        var gm = Layout.Game();
        var scene = Layout.Root("Scene");
        // Camera has no AudioListener added, while BG_Camera adds one along with its controller
        // and MakePersistent; Later is created after both.
        var cam = With(Layout.Child(scene, "Camera"), typeof(Camera), typeof(BGCameraHandler), typeof(AudioListenerHandler));
        var bg = With(Layout.Child(scene, "BG_Camera"), typeof(Camera), typeof(AudioListener), typeof(BGCameraHandler),
            typeof(BGCameraController), typeof(AudioListenerHandler), typeof(MakePersistent));
        var later = With(Layout.Child(scene, "Later"), typeof(Camera), typeof(BGCameraHandler)).GetComponent<Camera>();
        var bar = Bar(scene, 0f, 0f, 0.5f);
        scene.SetActive(true);
        // On activation the bar shows its amount of 0.5 without animating.
        Assert.Equal(0.5f, bar.bar.Value);
        bar.amount = 0.6f;
        // With increase set, the value climbs from 0.5 toward 0.6: about 0.55 after ten frames,
        // then between 0.6 and 0.605 and stopped after 90 more.
        bar.increase = true;
        Frames(10);
        Assert.Equal(0.55f, bar.bar.Value, 4);
        Assert.True(bar.BarAnimating());

        // A single listener is kept, and it is Camera's rather than BG_Camera's; BG_Camera's
        // camera registers as gm.bgCamera.
        Assert.Equal(cam.GetComponent<AudioListener>(), gm.listener);
        Assert.Equal(bg.GetComponent<Camera>(), gm.bgCamera);
        // Of the cameras carrying a BGCameraHandler, Camera ends with Skybox and the later-made
        // one with SolidColor.
        Assert.Equal(CameraClearFlags.Skybox, cam.GetComponent<Camera>().clearFlags);
        Assert.Equal(CameraClearFlags.SolidColor, later.clearFlags);
        Frames(90);
        // By the 100th frame, BGCameraController has turned the background 0.5 degrees about z.
        Assert.Equal(0.5f, bg.transform.localEulerAngles.z, 2);
        Assert.InRange(bar.bar.Value, 0.6f, 0.605f);
        Assert.False(bar.BarAnimating());
    }
}
