/*
 * Runs the combat scripts on the stub engine. Each test begins level 1, adds any extra actors
 * built from prefabs with fields set by name, advances frames with Engine.Step and Engine.Run, and
 * checks health, spawned copies, velocities, facing and animator flags. Contacts are handed in
 * through Hit, because the stub physics never detects them. Private fields are read with Get and
 * written with SceneBuilder.Add and Engine.Set by their names, so renaming a field in a combat
 * script breaks these tests when they run, not when they compile.
 */
using System.Linq;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
    // Level 1 begun: enemies 2 (EnemyA at 4,2) and 3 (EnemyC at -4,2) are on; battle at 2 s.
    private static LevelScene Level() { return Begin(1, 0.02f); }

    /// <summary>
    /// Counts only objects active in the hierarchy, because the stub's FindObjectsOfType skips the
    /// rest. Each counted GameObject adds exactly one Transform.
    /// </summary>
    private static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// Throws if the AudioManager has no sound of that name, because First then finds nothing.
    /// </summary>
    private static bool Playing(Component c, string sound) => c.GetComponent<AudioManager>().sounds.First(x => x.name == sound).source.isPlaying;
    /// <summary>
    /// Reads a private instance field by name. A misspelt or renamed field makes GetField return
    /// null, and the call then throws a NullReferenceException.
    /// </summary>
    private static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    /// <summary>
    /// Sorts bullets by the sign of their x velocity: left means moving toward negative x, and a
    /// bullet with an x velocity of 0 counts as right.
    /// </summary>
    private static int Shots(bool left) => Object.FindObjectsOfType<Bullet>().Count(b => b.GetComponent<Rigidbody2D>().velocity.x < 0 == left);
    private static Collider2D Col(GameObject go) => go.GetComponent<Collider2D>();
    private static GameObject At(GameObject go, float x, float y) { go.transform.position = new Vector3(x, y, 0); return go; }
    /// <summary>
    /// True when the up axis points at the point within about 8 degrees, since acos(0.99) is about
    /// 8.1 degrees.
    /// </summary>
    private static bool Faces(Component c, Vector3 point) => Vector3.Dot(c.transform.up, (point - c.transform.position).normalized) > 0.99f;

    /// <summary>
    /// Builds a bare bullet prefab of the given type that deals 10 damage, carries the Fire prefab
    /// and hits only the Enemy layer. It returns a live copy placed at 4,1.
    /// </summary>
    private static GameObject Shot(string type)
    {
        GameObject b = Engine.Prefab(type);
        b.AddComponent<Rigidbody2D>();
        b.AddComponent<BoxCollider2D>();
        SceneBuilder.Add<Bullet>(b, "effect", Engine.Prefab("HitEffect"), "damage", 10f, "type", type, "clone", Engine.Prefab("Fire"),
            "enemyLayer", (LayerMask)LayerMask.GetMask("Enemy"));
        return Object.Instantiate(b, new Vector3(4, 1, 0), Quaternion.identity);
    }

    /// <summary>
    /// Puts a boss tagged AlphaBase on the x axis with 100 health and a fixed one-second attack
    /// delay. It has thresholds 40, 70 and 100, eight rays, two illusion levels and a single spark
    /// point at 0,5.
    /// </summary>
    private static AlphaBase Boss(LevelScene s, float x)
    {
        GameObject go = At(s.Make("Boss"), x, 0);
        go.tag = "AlphaBase";
        AlphaBase boss = SceneBuilder.Add<AlphaBase>(go, "health", 100f, "attackDelayMin", 1f, "attackDelayMax", 1f, "attacksFrequency", new[] { 40, 70, 100 },
            "_animator", go.AddComponent<Animator>(), "_rigidbody", go.AddComponent<Rigidbody2D>(), "camera", s.camera, "acid", Engine.Prefab("Acid"),
            "deathEffect", Engine.Prefab("BossDeath"), "rangeMaxRD", 5f, "rangeMaxDR", 10f, "rangeMaxW", 10f, "rdSpeed", 100f, "raysNo", 8, "raysObject", Engine.Prefab("Ray"),
            "launcher", s.Make("Launcher", go.transform).transform, "bullet", Engine.Prefab("BossShot"), "rangeMinT", 3f,
            "sprites", s.Make("Sprites", go.transform), "tInitiateVFX", Engine.Prefab("TIn"), "tExitVFX", Engine.Prefab("TOut"),
            "illusionLevel", 2, "pointsParent", new[] { At(s.Make("SparkPoint"), 0, 5).transform }, "assistEnemy", Engine.Prefab("Spark"), "delay", 4f);
        Engine.Step();
        return boss;
    }

    /// <summary>
    /// Boss teleports pick among objects tagged tLocation.
    /// </summary>
    private static GameObject Location(LevelScene s, float x, float y) { GameObject loc = At(s.Make("Location"), x, y); loc.tag = "tLocation"; return loc; }

    /// <summary>
    /// The stub's AddComponent runs Awake at once on an active object. Making the spider inactive
    /// and activating it last lets Awake run after the fields given to SceneBuilder.Add are set.
    /// </summary>
    private static SpiderBase Spider(LevelScene s)
    {
        GameObject go = At(s.Make("Spider", null, false), 0.5f, 0);
        go.AddComponent<Animator>();
        SceneBuilder.Add<AudioManager>(go, "sounds", LevelScene.Sounds("Hurt", "Die"));
        SpiderBase spider = SceneBuilder.Add<SpiderBase>(go, "_spriteRenderers", new[] { go.AddComponent<SpriteRenderer>() },
            "acid", Engine.Prefab("Acid"), "deathEffect", Engine.Prefab("SpiderDeath"));
        go.SetActive(true);
        return spider;
    }

    private static GameObject Rock(LevelScene s, float x)
    {
        GameObject rock = At(s.Make("Rock"), x, 0);
        rock.layer = LayerMask.NameToLayer("Obstacles");
        rock.AddComponent<BoxCollider2D>();
        return rock;
    }

    /// <summary>
    /// The guard stands at 0,-4, with W0 at 3,-4 and W1 at 0,-1. The real lure, tagged FTR, is 3
    /// units below it at 0,-7.
    /// </summary>
    private static EnemyFollowPath Guard(LevelScene s)
    {
        GameObject guard = At(s.Make("Guard"), 0, -4), lure = At(s.Make("FTRPoint"), 0, -7);
        lure.tag = "FTR";
        lure.AddComponent<BoxCollider2D>();
        EnemyFollowPath path = SceneBuilder.Add<EnemyFollowPath>(guard, "waypoints", new[] { At(s.Make("W0"), 3, -4).transform, At(s.Make("W1"), 0, -1).transform },
            "ftrPoint", lure, "approxLoc", At(s.Make("ApproxLoc"), -3, -4), "quesMark", s.Make("QuesMark", guard.transform), "ftrRotSpeed", 50f, "falseFTRLookoutT", 1f);
        Engine.Step();
        return path;
    }

    [Fact]
    public void ASceneBulletDropsSolidAndDamagesTheEnemyItHits()
    {
        LevelScene s = Level();
        GameObject bullet = Object.Instantiate(s.bullet);
        // The scene bullet falls with a gravity scale of 0.4. Shot's Air type below gets 0.
        Assert.Equal(0.4f, bullet.GetComponent<Rigidbody2D>().gravityScale);
        Hit(bullet, Col(s.enemies[2]));
        Engine.Step();
        Assert.True(bullet == null);
        // 40 is left after one hit. The same enemy dies after 50 damage in total in the kill test.
        Assert.Equal(40f, Health(s.enemies[2]));
        Assert.Equal(1, Count("HitEffect(Clone)"));
    }

    [Fact]
    public void AWebRopeAProjectileAndABossArmHitWhatTheyTouch()
    {
        LevelScene s = Level();
        Collider2D body = Col(s.player);
        GameObject web = s.Make("Web"), wall = s.Make("Wall"), webHit = Engine.Prefab("WebHit");
        web.AddComponent<BoxCollider2D>();
        SceneBuilder.Add<WebRope>(web, "effect", webHit, "damage", 5f);
        Hit(web, Col(s.enemies[2]));
        // The rope's damage of 5 leaves 45.
        Assert.Equal(45f, Health(s.enemies[2]));
        Hit(web, body);
        // Touching the player deals no damage. Instead, the rope's collider is set to ignore the
        // player's collider.
        Assert.True(Physics2D.GetIgnoreCollision(Col(web), body));
        wall.tag = "Walls";
        wall.transform.localScale = new Vector3(2, 1, 1);
        Hit(web, wall.AddComponent<BoxCollider2D>());
        // 20,10,10 is ten times the wall's scale of 2,1,1.
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "WebHit(Clone)" && t.localScale == new Vector3(20, 10, 10));
        Assert.True(webHit.transform.localScale == Vector3.one); // later spawns keep the prefab's size

        GameObject shot = s.Make("AlphaShot"), stray = s.Make("Stray");
        stray.AddComponent<AlphaProjectile>();
        SceneBuilder.Add<AlphaProjectile>(shot, "playerHitVFX", Engine.Prefab("PlayerHit"), "hitVFX", Engine.Prefab("WallHit"));
        // The projectile removes itself one step after hitting the player and leaves one PlayerHit
        // effect.
        Hit(shot, body);
        Engine.Step();
        Assert.True(shot == null);
        Assert.Equal(1, Count("PlayerHit(Clone)"));

        AlphaBase boss = Boss(s, 3);
        GameObject arm = At(s.Make("Arm"), 5, 0);
        arm.AddComponent<Animator>();
        SceneBuilder.Add<AlphaArms>(arm, "damage", 10);
        // With the arm at 5,0 and the boss at 3, the trigger drops the arm to local y -4 and sets
        // its flag. It also sends the boss moving left and cuts the robot from 100 to 90 by the
        // arm's damage of 10.
        Hit(arm, body, true);
        Assert.Equal(-4f, arm.transform.localPosition.y);
        Assert.True(arm.GetComponent<Animator>().GetBool("AlphaArmsTriggered"));
        Assert.True(boss.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(90f, s.robot.health);
        Engine.Run(5f);
        // The Stray projectile, which is never hit, is gone after five seconds.
        Assert.True(stray == null);
    }

    [Fact]
    public void EnemiesBlastShootAndAimAtThePlayer()
    {
        LevelScene s = Level();
        At(s.player, 0, 1);
        // 1.9 s is just short of the battle's start, so nothing has fired.
        Engine.Run(1.9f);
        Assert.Equal(0, Shots(true) + Shots(false));
        Engine.Run(3.2f);
        Assert.Equal(3, Shots(true)); // EnemyA: its 2 rounds, then one more after reloading
        // EnemyA at 4,2 aims at the player at 0,1, along -4,-1. All three of its bullets fly
        // within about 2.6 degrees of that line, since acos(0.999) is about 2.6 degrees.
        Vector2 aimA = new Vector2(-4, -1).normalized;
        Assert.Equal(3, Object.FindObjectsOfType<Bullet>().Count(b => Vector2.Dot(b.GetComponent<Rigidbody2D>().velocity.normalized, aimA) > 0.999f));
        // EnemyC at -4,2 turns its right axis along 4,-1 and fires along it at a speed of 5.
        Vector2 aim = new Vector2(4, -1).normalized;
        Assert.True(Vector2.Dot(s.enemies[3].transform.right, aim) > 0.999f);
        Assert.Contains(Object.FindObjectsOfType<Rigidbody2D>(), r => (r.velocity - 5 * aim).magnitude < 1e-3f);

        GameObject bomber = At(s.Make("Bomber"), 1, 0);
        // The bomber at 1,0 is about 1.41 from the player at 0,1, inside its 1.5 range. Within 0.6
        // s it explodes: 20 damage takes the robot from 100 to 80, and the blast pushes the player
        // toward negative x, away from the bomber.
        SceneBuilder.Add<EnemyB>(bomber, "explosion", Engine.Prefab("Boom"), "range", 1.5f, "aip", bomber.AddComponent<AIPath>(),
            "blastRadius", 2f, "damage", 20f, "force", 10, "canExplode", true);
        Engine.Run(0.6f);
        Assert.True(bomber == null);
        Assert.True(s.robot.health == 80f && s.player.GetComponent<Rigidbody2D>().velocity.x < 0);
        // A path heading straight along +x from EnemyA's position of 4,2.
        s.enemies[2].GetComponent<AIPath>().destination = new Vector3(10, 2, 0);
        Engine.Step();
        Assert.Equal(270f, s.enemies[2].transform.GetChild(3).localEulerAngles.z, 2); // EnemyA's firepoint turns with its path
    }

    [Fact]
    public void AKilledEnemyShowsItsDeathEffectOrIsDestroyedWithItsSound()
    {
        LevelScene s = Level();
        GameObject enemy = s.enemies[2];
        HealthBarsystem target = enemy.GetComponent<EnemyBase>();
        // 30 damage does not kill, so child 0 stays shown.
        target.damage(30);
        Assert.True(enemy.transform.GetChild(0).gameObject.activeSelf);
        // 20 more reaches 50 and kills. Children 0 and 1 hide and child 2 shows, while the enemy
        // object itself stays active.
        target.damage(20);
        Assert.False(enemy.transform.GetChild(0).gameObject.activeSelf || enemy.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(enemy.transform.GetChild(2).gameObject.activeSelf && enemy.activeSelf);
        Assert.True(Playing(s["Audio"].transform, "Scientist_Death"));

        // Calling takeDamage with false destroys enemy 3 by the next frame instead of showing a
        // death effect.
        s.enemies[3].GetComponent<EnemyBase>().takeDamage(50, false);
        Engine.Step();
        Assert.True(s.enemies[3] == null);
    }

    [Fact]
    public void ASpiderHurtsAPlayerWhoStaysCloseAndDiesWithItsSound()
    {
        LevelScene s = Level();
        SpiderBase spider = Spider(s);
        Engine.Run(0.9f);
        // At 0.9 s the spider has not checked yet. By 1.2 s it has checked once and taken 15.
        Assert.Equal(100f, s.robot.health);
        Engine.Run(0.3f);
        Assert.Equal(85f, s.robot.health); // one check a second, not one a frame
        // The acid is spawned exactly on the player.
        Assert.True(GameObject.Find("Acid(Clone)").transform.position == s.player.transform.position);
        spider.damage(100);
        Assert.True(Playing(spider, "Die"));
        Engine.Step();
        Assert.True(spider == null);
    }

    [Fact]
    public void AnIllusionTrapGlimpsesThenBlastsAPlayerWhoStays()
    {
        LevelScene s = Level();
        GameObject trap = At(s.Make("Trap", null, false), 0.5f, 0);
        trap.AddComponent<Animator>();
        trap.AddComponent<SpriteRenderer>();
        SceneBuilder.Add<IllusionBase>(trap, "blastRadius", 2f, "force", 6, "explosion", s.Make("TrapBlast", trap.transform, false));
        trap.SetActive(true);
        Collider2D body = Col(s.player);
        Engine.Step();
        // After one frame the trap shows its glimpse at alpha 0.2.
        Assert.Equal(0.2f, trap.GetComponent<SpriteRenderer>().color.a);
        Hit(trap, body, true);
        trap.SendMessage("OnTriggerExit2D", body); // leaving within the wind-up stops the blast
        Engine.Run(0.2f);
        // The player enters again 0.2 s later. The blast shows between 0.1 and 0.3 s after this
        // entry and pushes the player along -x at 6, the trap's force.
        Hit(trap, body, true);
        Engine.Run(0.1f);
        Assert.False(s["TrapBlast"].activeSelf);
        Engine.Run(0.2f);
        Assert.True(s["TrapBlast"].activeSelf);
        Assert.True(s.player.GetComponent<Rigidbody2D>().velocity == new Vector2(-6, 0));
        Engine.Run(0.1f);
        // The trap is gone 0.4 s after the second entry.
        Assert.True(trap == null);
    }

    [Fact]
    public void AGuardTurnsToItsWaypointAndToARealLureUntilItReachesIt()
    {
        LevelScene s = Level();
        EnemyFollowPath guard = Guard(s);
        // With no lure yet, the guard faces its first waypoint, W0 at 3,-4.
        Assert.True(Faces(guard, s["W0"].transform.position));
        Hit(guard.gameObject, Col(s["FTRPoint"]), true);
        Engine.Step();
        Assert.True(Faces(guard, s["FTRPoint"].transform.position));
        // At 0.4 from the lure at 0,-7 the lure counts as reached, and within 0.04 s the guard
        // turns back to W0.
        At(guard.gameObject, 0, -6.6f);
        Engine.Run(0.04f);
        Assert.True(Faces(guard, s["W0"].transform.position));
    }

    [Fact]
    public void TheBossFacesThePlayerPicksAnAttackAndRunsItsAnimationEvents()
    {
        LevelScene s = Level();
        AlphaBase boss = Boss(s, 3);
        Location(s, 10, 10);
        GameObject near = Location(s, -2, 0);
        boss.SendMessage("fightSetup");
        // Once the fight is set up, the boss has taken a scale of 3,3,3 by 0.9 s but cannot attack
        // yet. Its one-second attack delay passes between 0.9 and 1.1 s.
        boss._setup();
        Engine.Run(0.9f);
        Assert.True(boss.transform.localScale == new Vector3(3, 3, 3));
        Assert.False(Get<bool>(boss, "canAttack"));
        Engine.Run(0.2f);
        Assert.True(Get<bool>(boss, "canAttack")); // every attack is in range at 3 units

        boss.SendMessage("rapidDash");
        Assert.True(boss.GetComponent<Rigidbody2D>().velocity.x < 0);
        boss.SendMessage("directionalRays");
        // raysNo is 8, so there are eight rays.
        Assert.Equal(8, Count("Ray(Clone)"));
        boss.SendMessage("wipeout");
        Assert.Equal(1, Count("BossShot(Clone)"));
        boss.SendMessage("hide");
        Assert.True(boss.GetComponent<Animator>().GetBool("Teleport"));
        // The exit effect goes to the nearer location. -2,0 is 5 from the boss at 3,0, while 10,10
        // is about 12.2 away.
        Assert.True(GameObject.Find("TOut(Clone)").transform.position == near.transform.position);
        Random.InitState(1); // a random pick would take the far location
        boss.SendMessage("teleport");
        Assert.True(boss.transform.position == near.transform.position && s["Sprites"].activeSelf);
        boss.SendMessage("illusion");
        // An illusionLevel of 2 gives two sparks by 2.1 s.
        Engine.Run(2.1f);
        Assert.Equal(2, Count("Spark(Clone)"));

        // 100 damage matches the boss's 100 health. The boss is deactivated, the state machine
        // reaches Victory and the death effect shows.
        boss.damage(100);
        Assert.False(boss.gameObject.activeSelf);
        Assert.Equal(GameState.Victory, s.machine.state);
        Assert.True(GameObject.Find("BossDeath(Clone)").activeSelf);
    }

    [Fact]
    public void EachBulletTypeActsOnItsTargetByItsOwnRule()
    {
        LevelScene s = Level();
        GameObject a = s.enemies[2], b = s.enemies[3];
        GameObject air = Shot("Air");
        // Only the Air type gets zero gravity.
        Assert.Equal(0f, air.GetComponent<Rigidbody2D>().gravityScale);
        Hit(air, Col(a)); // any other type hits without effect
        Hit(Shot("Piercing"), Col(a)); // damaged once, one effect
        Engine.Step();
        Assert.True(air != null);
        Assert.Equal(40f, Health(a));
        Assert.Equal(1, Count("HitEffect(Clone)"));

        Hit(Shot("Exploding"), Col(a)); // the target, then all on enemyLayer within 10
        // The target a takes 10 as the one hit and 10 again as within range, so 40 becomes 20. b
        // is in range too and drops from 50 to 40. The robot is not on the Enemy layer and keeps
        // 100.
        Assert.Equal(20f, Health(a));
        Assert.Equal(40f, Health(b));
        Assert.Equal(100f, s.robot.health);

        // b drops from 40 to 30. The Fire copy becomes its child, and so does the hit effect.
        Hit(Shot("Incendiary"), Col(b));
        Assert.Equal(30f, Health(b));
        Assert.Equal(b.transform, GameObject.Find("Fire(Clone)").transform.parent);
        Assert.Contains(b.transform.Cast<Transform>(), t => t.name == "HitEffect(Clone)");

        GameObject arm = s.Make("Arm"), spinning = Shot("Piercing");
        arm.tag = "AlphaArms";
        // A Piercing bullet that touches a boss arm survives and spins at 150.
        Hit(spinning, arm.AddComponent<BoxCollider2D>(), true);
        Engine.Step();
        Assert.True(spinning != null);
        Assert.Equal(150f, spinning.GetComponent<Rigidbody2D>().angularVelocity);
    }

    [Fact]
    public void AssistSendsAnAllyToTheClearPointConfusesItOrSpawnsAHelper()
    {
        LevelScene s = Level();
        EnemyBase caller = s.enemies[2].GetComponent<EnemyBase>();
        GameObject ally = s.enemies[3];
        Random.InitState(1); // 0.25: the ally walks to the caller's clear assist point
        caller.assist();
        // 5,2 is one unit to the right of the caller at 4,2.
        Assert.True(ally.GetComponent<AIPath>().destination == new Vector3(5, 2, 0));
        Random.InitState(2); // 0.77: the ally's assist points go, then its sprite, for 7 s
        caller.assist();
        Engine.Run(0.3f);
        Assert.False(ally.transform.GetChild(1).GetChild(0).gameObject.activeSelf || ally.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ally.GetComponent<Animator>().GetBool("confused"));
        // By 7.3 s the confusion has ended.
        Engine.Run(7f);
        Assert.False(ally.GetComponent<Animator>().GetBool("confused"));

        // With an assistLevel of 1, assist spawns the assistEnemy instead. The helper appears at
        // 5,3 under the scene's enemy parent and targets the player.
        Engine.Set(caller, "assistLevel", 1);
        Engine.Set(caller, "assistEnemy", s.Enemy("Helper", Vector3.zero, true, true));
        caller.assist();
        EnemyC helper = GameObject.Find("Helper(Clone)").GetComponent<EnemyC>();
        Assert.Equal(s.player.transform, helper.target);
        Assert.True(helper.transform.position == new Vector3(5, 3, 0) && helper.transform.parent == s.enemyParent);
    }

    [Fact]
    public void AnEnemyWaitsForAClearAssistPointAndCanLeaveAClone()
    {
        LevelScene s = Level();
        // While the rock at 4.5,0 is active, the enemy finds no clear assist point. Disabling the
        // rock gives it one.
        GameObject rock = Rock(s, 4.5f);
        EnemyBase enemy = s.enemies[0].GetComponent<EnemyBase>();
        Engine.Set(enemy, "obstacleLM", (LayerMask)LayerMask.GetMask("Obstacles"));
        enemy.canClone = true;
        s.enemies[0].SetActive(true);
        Engine.Run(0.6f);
        Assert.Null(Get<Transform>(enemy, "validPoint"));
        Random.InitState(1); // 0.25, but with no clear point the ally stays
        enemy.assist();
        // x is still infinite, so the ally was given no destination.
        Assert.True(float.IsInfinity(s.enemies[2].GetComponent<AIPath>().destination.x));
        rock.SetActive(false);
        Engine.Run(0.5f);
        Assert.Equal("AssistPoint", Get<Transform>(enemy, "validPoint").name);
        ObsClone clone = Object.FindObjectOfType<ObsClone>();
        // With canClone set, an ObsClone is left at 4,0 under the enemy parent.
        Assert.True(clone.transform.position == new Vector3(4, 0, 0) && clone.transform.parent == s.enemyParent);
    }

    [Fact]
    public void ASpiderSparesAPlayerWhoLeavesFadesBesideObstaclesAndCriesWhenHurt()
    {
        LevelScene s = Level();
        SpiderBase spider = Spider(s);
        // A rock at the spider's own 0.5,0 makes it fade to alpha 0.6.
        Rock(s, 0.5f);
        Engine.Step();
        Assert.Equal(0.6f, spider.GetComponent<SpriteRenderer>().color.a);
        // Here 1.2 s passes without damage, though in the other spider test it is enough for a
        // 15-point hit.
        At(s.player, 5, 0);
        Engine.Run(1.2f);
        Assert.Equal(100f, s.robot.health);
        // 10 damage hurts without killing, so only Hurt plays.
        spider.damage(10);
        Assert.True(Playing(spider, "Hurt") && !Playing(spider, "Die"));
    }

    [Fact]
    public void AFalseLureMarksTheGuardAndOnceReachedMovesItToItsNextWaypoint()
    {
        LevelScene s = Level();
        EnemyFollowPath guard = Guard(s);
        GameObject fake = s.Make("FalseFTRPoint");
        fake.tag = "FTR";
        // A lure tagged FTR that is not the real FTRPoint.
        Hit(guard.gameObject, fake.AddComponent<BoxCollider2D>(), true);
        Assert.True(s["QuesMark"].activeSelf);
        GameObject copy = GameObject.Find("FTRPoint(Clone)");
        // The false lure leaves a copy of FTRPoint at ApproxLoc, -3,-4.
        Assert.True(copy.transform.position == s["ApproxLoc"].transform.position);
        Hit(guard.gameObject, Col(s["FTRPoint"]), true); // ignored while the false lure is handled
        Engine.Run(1f);
        Assert.True(Faces(guard, s["W0"].transform.position));
        // 0.5 from ApproxLoc the copy is reached. It is renamed FalseFTRPoint, and the guard then
        // moves on to W1 at 0,-1.
        At(guard.gameObject, -2.5f, -4);
        Engine.Run(0.1f);
        Assert.Equal("FalseFTRPoint", copy.name);
        Engine.Run(1f);
        Assert.True(Faces(guard, s["W1"].transform.position));
    }

    [Fact]
    public void TheBossAttackFollowsTheFrequencyThresholdsAndTheDashRange()
    {
        LevelScene s = Level();
        AlphaBase boss = Boss(s, 8);
        // Each call overwrites the thresholds and asks for a new decision. The boss starts at x 8,
        // beyond its rangeMaxRD of 5.
        void Decide(params int[] f) { Engine.Set(boss, "attacksFrequency", f); boss.SendMessage("decideAttack"); }
        Decide(2, 2, 2); // the only choice, 1, is below the first threshold: the dash, but beyond rangeMaxRD
        Assert.False(Get<bool>(boss, "canAttack") || boss.rdAttack);
        Decide(1, 2, 2); // 1 reaches the first threshold: the rays
        Assert.True(Get<bool>(boss, "canAttack"));
        // The rays leave ammo at 0, and the wipeout sets it to 100.
        Assert.Equal(0, Get<int>(boss, "ammo"));
        Decide(1, 1, 2); // and the second: the wipeout
        Assert.Equal(100, Get<int>(boss, "ammo"));
        // Moved to x 4, the boss takes the dash with the same thresholds that refused it at x 8.
        At(boss.gameObject, 4, 0);
        Decide(2, 2, 2);
        Assert.True(boss.rdAttack);
    }

    [Fact]
    public void TheBossTeleportsAnywhereIfNoneIsNearAndSparksWhileItHasIllusionLevels()
    {
        LevelScene s = Level();
        AlphaBase boss = Boss(s, 8);
        Location(s, 10, 10);
        boss.SendMessage("teleport"); // without hide it only holds the next attack
        Assert.True(Get<float>(boss, "timer") == 3f && boss.transform.position == new Vector3(8, 0, 0));
        boss.SendMessage("hide");
        boss.SendMessage("teleport");
        // With no tLocation near, the boss goes to the only one, at 10,10.
        Assert.True(boss.transform.position == new Vector3(10, 10, 0));

        boss.SendMessage("illusionValidation");
        // illusionValidation sets the timer to 4.
        Assert.Equal(4f, Get<float>(boss, "timer"));
        boss.SendMessage("illusion");
        Engine.Run(5f);
        Assert.Equal(2, Count("Spark(Clone)"));
        // Both sparks appear at the single spark point, 0,5.
        Assert.True(GameObject.Find("Spark(Clone)").transform.position == new Vector3(0, 5, 0));
    }
}
