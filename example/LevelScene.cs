// The level scene as the engine would load it, built in code: the StateMachine and the objects it
// is given, the player robot with its weapon, the joystick, the level's enemies and two waves with
// their trigger points.
using Cinemachine;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class LevelScene : SceneBuilder
{
    /// <summary>
    /// The StateMachine made near the end of the constructor; the loops after it fill in its UI
    /// fields by name.
    /// </summary>
    public StateMachine machine;
    public GameObject player;
    /// <summary>
    /// Both robot and weapon live on the player object; BuildJoystick later hands the joystick to
    /// robot.
    /// </summary>
    public PlayerBase robot;
    public PlayerS weapon;
    public FixedJoystick joystick;
    public CinemachineVirtualCamera camera;
    /// <summary>
    /// The bullet prefab shared by the player's weapon and every enemy's attack, so it has to exist
    /// before BuildPlayer and Enemy run.
    /// </summary>
    public GameObject bullet;
    /// <summary>
    /// The four level enemies in build order: 0 and 2 shoot with EnemyA, 1 and 3 are EnemyC
    /// turrets; 0 and 1 stand at y 0, and 2 and 3 at y 2.
    /// </summary>
    public GameObject[] enemies;
    public Transform enemyParent;

    /// <summary>
    /// Build order matters: the camera and bullet come before the player and enemies that take
    /// them, and the player comes before the joystick that is set on its robot. Load comes last,
    /// because Make no longer puts objects under the scene root after it.
    /// </summary>
    public LevelScene(int level = 1)
    {
        Transform ui = Make("UI").transform;
        enemyParent = Make("Enemies").transform;
        var camObject = Make("Virtual Camera");
        camera = Add<CinemachineVirtualCamera>(camObject);
        camera.m_Lens.FieldOfView = 70f;
        // The noise sits on a child object, which GetCinemachineComponent still finds because it
        // searches children.
        Add<CinemachineBasicMultiChannelPerlin>(Make("Noise", camObject.transform));

        GameObject effect = Engine.Prefab("HitEffect");
        bullet = Engine.Prefab("Bullet");
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BoxCollider2D>();
        // Fields come in name/value pairs: each bullet does 10 damage, the hit effect fills both
        // effect and clone, and enemyLayer is the Enemy layer that Enemy puts every enemy on.
        Add<Bullet>(bullet, "effect", effect, "damage", 10f, "type", "Normal", "clone", effect, "enemyLayer", (LayerMask)LayerMask.GetMask("Enemy"));

        // This object is kept under the name Audio, which the StateMachine's audioManager entry
        // reads back through objects.
        Add<AudioManager>(Make("Audio"), "sounds", Sounds("gameover", "Scientist_Death", "BGM"));
        BuildPlayer(ui);
        BuildJoystick(ui);
        // The third argument marks a turret; none of these is a prefab, so all four start inactive
        // under enemyParent.
        enemies = new[] { Enemy("Enemy0", new Vector3(4, 0, 0)), Enemy("Enemy1", new Vector3(-4, 0, 0), true), Enemy("Enemy2", new Vector3(4, 2, 0)), Enemy("Enemy3", new Vector3(-4, 2, 0), true) };

        GameObject machineObject = Make("StateMachine");
        // The stars, the waves and the trigger are made inside this call. _initialCompletion has
        // 36 entries, one for each of AchievementController's six stars in each of six levels. The
        // LowHP volume starts at weight 0.
        machine = Add<StateMachine>(machineObject, "_level", level, "enemies", enemies, "player", player, "_joystick", joystick.gameObject,
            "robots", new[] { Make("RobotModel") }, "lowhpV", Add<Volume>(Make("LowHP"), "weight", 0f), "camera", camera,
            "enemiesInScene", enemyParent, "audioManager", objects["Audio"].GetComponent<AudioManager>(),
            "totalStars", new[] { Make("Star0", ui), Make("Star1", ui), Make("Star2", ui) }, "waves", new[] { MakeWave(0), MakeWave(1) },
            "triggers", new[] { Make("Trigger", ui, false) }, "_initialCompletion", new int[36]);
        foreach (string name in new[] { "pauseCanvas", "victoryCanvas", "minimap", "map", "minimapC", "mapC", "criticalHP", "reviveEffect",
            "homeCamera", "homeVol", "elimination", "dElimination", "tElimination", "singleShot1", "singleShot2", "singleShot3", "singleShot_",
            "massacre1", "massacre2", "massacre3", "closeOne", "outDanger", "gloryKill", "conservation", "revivePanel", "gameOverPanel",
            "switchCooldown", "tutorialScreen" })
        {
            // Only homeCamera, homeVol, minimap and minimapC start active; the rest are built
            // hidden under the UI.
            Engine.Set(machine, name, Make(name, ui, name == "homeCamera" || name == "homeVol" || name == "minimap" || name == "minimapC"));
        }
        foreach (string name in new[] { "aliveT", "killedText", "rewardText" }) Engine.Set(machine, name, MakeText(name, ui));
        foreach (string name in new[] { "primaryR", "secondaryR" }) Engine.Set(machine, name, Make(name, ui));
        // Star0 to Star2 were made inside the StateMachine call, and primaryR and secondaryR on
        // the line before, so this line must follow both.
        foreach (string name in new[] { "primaryR", "secondaryR", "Star0", "Star1", "Star2" }) objects[name].AddComponent<Image>();
        Engine.Set(machine, "pauseButton", Make("pauseButton", ui));
        objects["pauseButton"].AddComponent<Button>();
        // Its three single-shot rewards, 10, 20 and 30, are copied into AchievementController's
        // static array in Awake.
        Add<AchievementController>(Make("Achievements"), "singleShotReward", new[] { 10, 20, 30 }, "levelText", MakeText("levelText", ui),
            "rewardText", MakeText("achievementReward", ui));
        // Load activates the root and lifts every object to the top level; from then on, a Make
        // call with no parent puts its object at the top level.
        Load();
    }

    /// <summary>
    /// Each name gets one Sound at volume 1 and pitch 1; no names give an empty array.
    /// </summary>
    public static Sound[] Sounds(params string[] names)
    {
        var sounds = new Sound[names.Length];
        for (int i = 0; i < names.Length; i++) sounds[i] = new Sound { name = names[i], volume = 1f, pitch = 1f };
        return sounds;
    }

    /// <summary>
    /// This needs camera and bullet already set, because PlayerS and PlayerBase take them. It
    /// leaves player, weapon and robot filled for BuildJoystick and the StateMachine.
    /// </summary>
    private void BuildPlayer(Transform ui)
    {
        player = Make("Player");
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        // A gravity scale of 0 keeps gravity from pulling the player's body.
        player.AddComponent<Rigidbody2D>().gravityScale = 0f;
        player.AddComponent<Animator>();
        player.AddComponent<CircleCollider2D>();
        Make("PlayerPinpoint", player.transform).AddComponent<CircleCollider2D>();
        player.AddComponent<SpriteRenderer>().sortingLayerID = SortingLayer.NameToID("Floor");
        Add<AudioManager>(player, "sounds", Sounds("Hurt1", "RobotDie", "RobotTalk", "Step1", "Step2"));
        player.AddComponent<EventHandler>();
        GameObject firepoint = Make("Firepoint", player.transform);
        // The firepoint sits one unit along the player's local x axis.
        firepoint.transform.localPosition = new Vector3(1, 0, 0);
        // The weapon's ammo starts at 12 with a maxAmmo of 24; both ammo texts hang under the UI.
        weapon = Add<PlayerS>(player, "bulletForce", 10f, "ammo", 12, "maxAmmo", 24, "cameraAmplitude", 2f, "bullet", bullet,
            "firepoint", firepoint, "camera", camera, "ammoText", MakeText("ammoText", ui), "totalAmmoText", MakeText("totalAmmoText", ui));
        GameObject web = Engine.Prefab("Web");
        GameObject teleportPoint = Make("TeleportPoint");
        teleportPoint.transform.position = new Vector3(10, 10, 0);
        // web and webEffect get the same prefab, and the only teleport point stands at (10, 10).
        robot = Add<PlayerBase>(player, "health", 100f, "speed", 5f, "dashSpeed", 5f, "cameraAmplitude", 0.1f,
            "_resetDash", Make("DashSlider", ui).AddComponent<ResetDash>(), "web", web, "webEffect", web, "camera", camera,
            "dashEffect", Engine.Prefab("DashEffect"), "_assistPoints", Make("PlayerAssist", player.transform),
            "teleportPoints", new[] { teleportPoint.transform }, "healthText", MakeText("healthText", ui), "controls", Make("controls", ui));
    }

    /// <summary>
    /// This must run after BuildPlayer, because the joystick is set on robot, which BuildPlayer
    /// creates.
    /// </summary>
    private void BuildJoystick(Transform ui)
    {
        GameObject stick = Make("Joystick", ui, false);
        GameObject handle = Make("Handle", stick.transform);
        handle.AddComponent<RectTransform>();
        Make("SwitchMarker", stick.transform, false);
        Make("Switch", stick.transform).AddComponent<EventController>().isActive = true;
        // With a radius of 100 by 100, a pointer at (0, 50) from the stick's centre gives input
        // (0, 0.5). That is half way up, and not yet Hittable, which needs a length of 0.999.
        joystick = Add<FixedJoystick>(stick, "radius", new Vector2(100, 100), "joystickHandle", (RectTransform)handle.transform);
        Engine.Set(robot, "_joystick", joystick);
    }

    // An enemy as its prefab holds it, inactive until the level switches it on: a sprite, assist
    // points under its second child, a death effect, then EnemyBase, its state, its path and its
    // attack (EnemyA, or the EnemyC turret).
    public GameObject Enemy(string name, Vector3 position, bool turret = false, bool prefab = false)
    {
        // Prefab enemies, which are the wave enemies, come from Engine.Prefab with no parent; the
        // others are made hidden under enemyParent.
        GameObject enemy = prefab ? Engine.Prefab(name) : Make(name, enemyParent, false);
        enemy.tag = "Enemy";
        enemy.layer = LayerMask.NameToLayer("Enemy");
        enemy.transform.position = position;
        // Every enemy reuses the same child names, so objects keeps only the last enemy's
        // children; reach each enemy's children through its own transform.
        Make("Sprite", enemy.transform);
        GameObject assist = Make("Assist", enemy.transform);
        Make("AssistPoint", Make("AssistPoints", assist.transform).transform).transform.localPosition = new Vector3(1, 0, 0);
        GameObject death = Make("DeathEffect", enemy.transform, false);
        enemy.AddComponent<CircleCollider2D>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<SpriteRenderer>();
        AIPath path = enemy.AddComponent<AIPath>();
        enemy.AddComponent<EnemyStateHandler>();
        Add<EnemyBase>(enemy, "enemyParent", enemyParent, "deathEffect", death);
        GameObject firepoint = Make("EnemyFirepoint", enemy.transform);
        // The two attack scripts take their path under different keys, aIPath for EnemyC and aip
        // for EnemyA. The turret's bullets get a force of 5, against 100 for EnemyA.
        if (turret) Add<EnemyC>(enemy, "bullet", bullet, "firepoint", firepoint, "aIPath", path, "attackDelay", 1f, "bulletForce", 5f);
        else Add<EnemyA>(enemy, "bullet", bullet, "firepoint", firepoint, "aip", path, "ammo", 2, "reloadTime", 1f, "attackDelay", 0.5f, "bulletForce", 100f);
        return enemy;
    }

    // A wave of two enemies whose point parent holds 18 triggers, each with the two spawn points.
    private Wave MakeWave(int number)
    {
        // One prefab enemy serves as both of the wave's enemies.
        GameObject enemy = Enemy("WaveEnemy" + number, Vector3.zero, false, true);
        GameObject pointParent = Make("Wave" + number + "Triggers");
        Transform[] points = { Make("Spawn" + number + "a").transform, Make("Spawn" + number + "b").transform };
        points[0].position = new Vector3(6, 6 + number, 0);
        // The spawn points sit at x 6 and -6, one unit higher for each wave, so wave 1 uses (6, 7)
        // and (-6, 7).
        points[1].position = new Vector3(-6, 6 + number, 0);
        for (int i = 0; i < 18; i++)
        {
            // Each name carries both the wave and the index, so none of the 36 triggers overwrites
            // another in objects.
            GameObject trigger = Make("WaveTrigger" + number + "_" + i, pointParent.transform);
            // The triggers run in a row 3 units apart, from x 0 to x 51, at y 20 for wave 0 and y
            // 23 for wave 1.
            trigger.transform.position = new Vector3(i * 3, 20 + number * 3, 0);
            trigger.AddComponent<BoxCollider2D>().isTrigger = true;
            // Every trigger shares the same points array.
            Add<WaveTrigger>(trigger, "points", points);
        }
        // The same enemy object is listed twice, so both entries change together.
        return new Wave { enemies = new[] { enemy, enemy }, points = points, pointParent = pointParent };
    }
}
