/*
 * Tests the player robot, its joystick and its weapons inside a level scene. The areas covered are
 * movement and sprint, dashes that hurt nearby enemies, the web that slows movement, death and
 * revive, healing with Z, teleport and pause forwarding. The scene's own weapon is used as is.
 * PlayerSH and PlayerH are built by the Weapon helper with a muzzle one unit above them and shared
 * defaults. Input is simulated through the joystick's pointer events and Input.SetKey, time
 * through Engine.Step and Engine.Run, and shots are found by searching the scene for Bullet
 * objects.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PlayerRobotTests : SceneTest
{
    [Fact]
    public void DraggingTheJoystickMovesTheRobotAtItsSpeedOnceAllowedFasterWithShiftUntilMovementIsStopped()
    {
        var scene = Begin();
        // Before stopMovement(true) is called the robot ignores the stick: Horizontal stays 0 and
        // the robot stays at the origin.
        Drag(scene, 30, 40);
        Engine.Run(0.2f);
        Assert.Equal(0f, scene.joystick.Horizontal);
        Near(Vector3.zero, scene.player.transform.position);
        scene.robot.stopMovement(true);
        // A drag to (30, 40) gives the unit direction (0.6, 0.8). One second then moves the robot
        // by (3, 4), a speed of 5.
        Drag(scene, 30, 40);
        Engine.Run(1f);
        Near(new Vector3(3, 4, 0), scene.player.transform.position);
        // Holding LeftShift for a second adds (6, 8), twice the walking speed, reaching (9, 12).
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Run(1f);
        Input.SetKey(KeyCode.LeftShift, false);
        Near(new Vector3(9, 12, 0), scene.player.transform.position);
        // stopMovement(false) freezes the robot in place and zeroes the stick's Vertical value.
        scene.robot.stopMovement(false);
        Engine.Run(0.5f);
        Near(new Vector3(9, 12, 0), scene.player.transform.position);
        Assert.Equal(0f, scene.joystick.Vertical);
    }

    [Fact]
    public void QShiftOrTheStickAtItsRimDashesHurtingEnemiesWithinReachAndTheControlsHideTwoSecondsLater()
    {
        var scene = Begin();
        // Enemy 2 at distance 1 is within dash reach and enemy 3 at 2.2 is not. Each dash takes 5
        // from the enemies in reach, starting from 50.
        scene.enemies[2].transform.position = new Vector3(1, 0, 0);
        scene.enemies[3].transform.position = new Vector3(-2.2f, 0, 0);
        // Each one-step press of Alpha0 toggles the controls panel.
        Press(KeyCode.Alpha0);
        Assert.False(scene["controls"].activeSelf);
        Press(KeyCode.Alpha0);
        Assert.True(scene["controls"].activeSelf);
        // Q dashes and spawns a DashEffect clone. The controls panel stays up for 1.9 s and is
        // hidden by 2.1 s.
        Press(KeyCode.Q);
        Assert.Equal(45f, Health(scene.enemies[2]));
        Assert.Equal(50f, Health(scene.enemies[3]));
        Assert.NotNull(GameObject.Find("DashEffect(Clone)"));
        Engine.Run(1.9f);
        Assert.True(scene["controls"].activeSelf);
        Engine.Run(0.2f);
        Assert.False(scene["controls"].activeSelf);
        // A single-step LeftShift press also dashes, unlike the held Shift that sprints.
        Press(KeyCode.LeftShift);
        Assert.Equal(40f, Health(scene.enemies[2]));
        Engine.Run(0.3f);
        scene.robot.stopMovement(true);
        // After 0.3 s, enough for the last dash to end, a drag to (0, 200) puts the stick at its
        // rim and dashes again.
        Drag(scene, 0, 200);
        Engine.Step();
        Assert.Equal(35f, Health(scene.enemies[2]));
    }

    [Fact]
    public void AWebbedRobotCarriesTheWebHopsAtHalfSpeedWhenItTakesHoldThenRunsFree()
    {
        var scene = Begin();
        Engine.Run(1.5f);
        // enterWebbedMode attaches two Web clones under the player at once.
        scene.robot.enterWebbedMode(5);
        Drag(scene, 0, 50);
        Assert.Equal(2, Webs(scene));
        UntilTheWebHolds();
        Assert.Equal(2, Webs(scene));
        // Once the web holds, a step moves the robot 0.05, half of the 0.1 the same drag gives
        // once free.
        Assert.Equal(0.05f, StepDistance(scene), 3);
        Drag(scene, 0, 50);
        Assert.Equal(0f, StepDistance(scene)); // each hop freezes the stick for a second
        Engine.Run(1f);
        Drag(scene, 0, 50);
        Assert.Equal(0.05f, StepDistance(scene), 3);
        Engine.Run(4f); // the web holds for the 5 s it was given
        // When the web's time is up the clones are gone and the full 0.1 per step returns.
        Assert.Equal(0, Webs(scene));
        Drag(scene, 0, 50);
        Assert.Equal(0.1f, StepDistance(scene), 3);
    }

    [Fact]
    public void TheRobotDiesAtZeroHealthReleasingTheStickThenRevivesHealsWithZAndTeleports()
    {
        var scene = Begin();
        scene.robot.stopMovement(true);
        // The drag is still held when the robot dies. The asserts below show that death releases
        // the stick and re-centres the handle.
        Drag(scene, 0, 50);
        scene.robot.takeDamage(100);
        Engine.Step();
        Assert.False(scene.player.activeSelf);
        Assert.Equal(0f, scene.joystick.Vertical);
        Assert.Equal(Vector2.zero, scene.joystick.joystickHandle.anchoredPosition);
        Assert.Equal(GameState.Revive, scene.machine.state);
        Sound[] sounds = scene.player.GetComponent<AudioManager>().sounds;
        Engine.Run(2.1f); // the level is paused, so the death sounds wait
        Assert.False(sounds[1].source.isPlaying);
        // The health text is blanked so that the assert below proves revive rewrote it.
        scene["healthText"].GetComponent<Text>().text = "";
        scene.machine.revive();
        Assert.True(scene.player.activeSelf);
        Assert.Equal(100f, scene.robot.health);
        Assert.Equal("Health: 100/100", scene.Text("healthText"));
        // After revive the death sounds start two seconds later: neither is playing at 1.9 s and
        // both are by 2.1 s.
        Engine.Run(1.9f);
        Assert.False(sounds[1].source.isPlaying);
        Engine.Run(0.2f);
        Assert.True(sounds[0].source.isPlaying && sounds[1].source.isPlaying);
        // 10 damage leaves 90, and holding Z for 0.1 s heals 5, to 95.
        scene.robot.takeDamage(10);
        Input.SetKey(KeyCode.Z, true);
        Engine.Run(0.1f);
        Input.SetKey(KeyCode.Z, false);
        Assert.Equal(95f, scene.robot.health);
        scene.robot.teleport();
        Near(new Vector3(10, 10, 0), scene.player.transform.position);
    }

    [Fact]
    public void PausingAndResumingFromTheRobotPausesAndResumesTheLevel()
    {
        var scene = Begin(1, 2.1f);
        scene.robot._pause();
        Assert.Equal(GameState.Pause, scene.machine.state);
        scene.robot._resume();
        Assert.Equal(GameState.Battle, scene.machine.state);
    }

    [Fact]
    public void EachWeaponFiresFromItsMuzzleSpendsARoundAndPlayerSShakesTheCameraAndShowsItsAmmo()
    {
        var scene = Begin();
        var noise = scene.camera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        // The scene's weapon fires along +x at speed 10. For under 0.2 s it shakes the camera at
        // amplitude 2, and it shows 11 rounds left with 36 in reserve.
        scene.weapon.shoot();
        Near(new Vector3(10, 0, 0), LastShot().velocity);
        Engine.Step();
        Assert.Equal(2f, noise.m_AmplitudeGain);
        Assert.Equal("11", scene.Text("ammoText"));
        Assert.Equal("/36", scene.Text("totalAmmoText"));
        Engine.Run(0.2f);
        Assert.Equal(0f, noise.m_AmplitudeGain);

        var shotgun = Weapon<PlayerSH>(scene, "bullets", new[] { scene.bullet, scene.bullet }, "bulletSpread", 3f, "minAngle", 1f);
        Engine.Step();
        int before = Shots().Length;
        shotgun.shoot();
        // A spread above minAngle stays, so both shots are skewed.
        Assert.All(Shots().Skip(before), s => Assert.NotEqual(0f, s.velocity.x));
        // Firing two projectiles spends one round: ammo goes from the helper's 5 to 4.
        Assert.Equal(4, shotgun._ammo);

        var cannon = Weapon<PlayerH>(scene, "bullet", scene.bullet, "maxCharge", 10f, "chargeFactor", 10f);
        Engine.Step();
        // The asserts fit a charge of 0.2 per _charge call. 60 calls would make 12, which is
        // capped at maxCharge 10, and 10 × bulletForce 10 gives the speed 100 along the muzzle.
        Charge(cannon, 60);
        cannon.shoot();
        Near(new Vector3(0, 100, 0), LastShot().velocity);
        Assert.Equal(3, cannon._ammo);
    }

    [Fact]
    public void ADashCannotStartWhileAnotherRunsOrWhileTheRobotIsWebbed()
    {
        var scene = Begin();
        scene.enemies[2].transform.position = new Vector3(1, 0, 0);
        Press(KeyCode.Q);
        // A second Q on the very next step does nothing while the first dash runs. After 0.3 s a
        // new one lands.
        Press(KeyCode.Q);
        Assert.Equal(45f, Health(scene.enemies[2]));
        Engine.Run(0.3f);
        Press(KeyCode.Q);
        Assert.Equal(40f, Health(scene.enemies[2]));
        Engine.Run(1.5f);
        // Entering webbed mode is expected to take another 5 from enemy 2 (40 to 35).
        scene.robot.enterWebbedMode(0.2f);
        Assert.Equal(35f, Health(scene.enemies[2]));
        UntilTheWebHolds();
        // Q does nothing once the web holds. The 0.2 s web has ended 0.3 s later, and Q dashes
        // again.
        Press(KeyCode.Q);
        Assert.Equal(35f, Health(scene.enemies[2]));
        Engine.Run(0.3f);
        Press(KeyCode.Q);
        Assert.Equal(30f, Health(scene.enemies[2]));
    }

    [Fact]
    public void TheWebbedHopIgnoresShiftAndZDoesNotHealWhileWebbed()
    {
        var scene = Begin();
        // Taking health down to 50 leaves room to see whether Z heals.
        scene.robot.takeDamage(50);
        Engine.Run(1.5f);
        scene.robot.enterWebbedMode(5);
        Drag(scene, 0, 50);
        Input.SetKey(KeyCode.LeftShift, true);
        Input.SetKey(KeyCode.Z, true);
        UntilTheWebHolds();
        // With Shift and Z held while webbed, the hop stays at 0.05 and health does not change.
        float health = scene.robot.health;
        Assert.Equal(0.05f, StepDistance(scene), 3);
        Assert.Equal(health, scene.robot.health);
        Input.SetKey(KeyCode.Z, false);
        Engine.Run(5f);
        // Once free, Shift gives 0.2 per step, twice the 0.1 walk, and Z heals 1 in that step.
        Drag(scene, 0, 50);
        Input.SetKey(KeyCode.Z, true);
        Assert.Equal(0.2f, StepDistance(scene), 3);
        Assert.Equal(health + 1, scene.robot.health);
    }

    [Fact]
    public void DeathWaitsForHealthToReachZeroAndOverkillLeavesHealthAtZero()
    {
        var scene = Begin();
        // 99.5 damage leaves 0.5 and the player stays active. The following 10 overkills, and
        // health is held at 0 rather than going negative.
        scene.robot.takeDamage(99.5f);
        Engine.Run(0.1f);
        Assert.True(scene.player.activeSelf);
        scene.robot.takeDamage(10);
        Engine.Step();
        Assert.False(scene.player.activeSelf);
        Assert.Equal(0f, scene.robot.health);
    }

    [Fact]
    public void PlayerHFiresOnlyFromAFifthOfMaxChargeAndAWeakReleaseKeepsItsCharge()
    {
        var scene = Begin();
        var cannon = Weapon<PlayerH>(scene, "bullet", scene.bullet, "maxCharge", 10f, "chargeFactor", 10f);
        Engine.Step();
        int before = Shots().Length;
        // 9 calls give 1.8, which is below a fifth of maxCharge (2), so nothing fires. The charge
        // is kept, and two more calls make 2.2. 2.2 × bulletForce 10 gives the speed 22.
        Charge(cannon, 9);
        cannon.shoot();
        Engine.Step();
        Assert.Equal(before, Shots().Length);
        Assert.Equal(4, cannon._ammo); // the weak release spends no round
        Charge(cannon, 2);
        cannon.shoot();
        Near(new Vector3(0, 22, 0), LastShot().velocity);
        Engine.Step();
        Assert.Equal(3, cannon._ammo); // one round a shot
    }

    [Fact]
    public void PlayerSHNarrowsItsSpreadOnEveryShotUntilTheFirstProjectileFliesStraight()
    {
        var scene = Begin();
        // A spread of 0.005 narrows with each shot. Shots()[Length - 2] is read as the first
        // projectile of the latest pair. It is skewed within ±0.05 with y − x = 10 on the first
        // shot and flies straight at (0, 10) on the second.
        var shotgun = Weapon<PlayerSH>(scene, "bullets", new[] { scene.bullet, scene.bullet }, "bulletSpread", 0.005f, "minAngle", 1f);
        Engine.Step();
        shotgun.shoot();
        Vector2 skewed = Shots()[Shots().Length - 2].velocity;
        Assert.NotEqual(0f, skewed.x);
        Assert.InRange(skewed.x, -0.05f, 0.05f);
        Assert.Equal(10f, skewed.y - skewed.x, 3);
        shotgun.shoot();
        Assert.Equal(new Vector2(0, 10), Shots()[Shots().Length - 2].velocity);
        for (int i = 0; i < 4; i++) shotgun.shoot(); // the last press, on an empty magazine, loads a round
        // Ammo goes 5 → 3 after two shots and 3 → 0 in three more loop shots. The fourth loop
        // press loads one round from the reserve of 10, giving (1, 9).
        Assert.Equal((1, 9), (shotgun._ammo, shotgun.maxAmmo));
    }

    [Fact]
    public void PlayerSSpreadSkewsAShotAlongTheDiagonalAndAnEmptyMagazineLoadsARoundFromTheReserve()
    {
        var scene = Begin();
        // A spread of 0.5 keeps v.y within ±5 and x − y equal to 10.
        Engine.Set(scene.weapon, "bulletSpread", 0.5f);
        scene.weapon.shoot();
        Vector2 v = LastShot().velocity;
        Assert.NotEqual(0f, v.y);
        Assert.InRange(v.y, -5f, 5f);
        Assert.Equal(10f, v.x - v.y, 3);
        // Eleven more shots empty the 12-round magazine. The next press fires nothing and moves
        // one round from the reserve of 24, giving (1, 23).
        for (int i = 0; i < 11; i++) scene.weapon.shoot();
        int before = Shots().Length;
        scene.weapon.shoot();
        Assert.Equal(before, Shots().Length);
        Assert.Equal((1, 23), (scene.weapon._ammo, scene.weapon.maxAmmo));
        Engine.Step();
        Assert.Equal("/35", scene.Text("totalAmmoText"));
        scene.weapon.shoot();
        // That round is fired, then the reserve is set to 0. The press on the empty magazine fires
        // nothing and leaves (0, 0).
        scene.weapon.maxAmmo = 0;
        scene.weapon.shoot();
        Assert.Equal((before + 1, 0, 0), (Shots().Length, scene.weapon._ammo, scene.weapon.maxAmmo));
    }

    [Fact]
    public void TheStickKeepsItsDirectionAtLengthOnePastTheRimAndLetsGoOnPointerUp()
    {
        var scene = Begin();
        scene.robot.stopMovement(true);
        // A drag to (300, 400) goes past the rim. The direction (0.6, 0.8) is kept at length 1,
        // and the handle is drawn at (60, 80), the unit direction scaled by 100.
        Drag(scene, 300, 400);
        Assert.Equal(0.6f, scene.joystick.Horizontal, 4);
        Assert.Equal(0.8f, scene.joystick.Vertical, 4);
        Assert.True(scene.joystick.Hittable());
        Near(new Vector3(60, 80, 0), scene.joystick.joystickHandle.anchoredPosition);
        scene.joystick.OnPointerUp(new PointerEventData());
        Assert.False(scene.joystick.Hittable());
        Near(Vector3.zero, scene.joystick.joystickHandle.anchoredPosition);
    }

    /// <summary>
    /// Builds a GameObject named after T with a muzzle child one unit up. It then adds T with the
    /// caller's name/value pairs followed by shared defaults: force 10, magazine 5, reserve 10,
    /// shake 2, plus fresh ammo texts.
    /// </summary>
    private static T Weapon<T>(LevelScene scene, params object[] fields) where T : Component
    {
        string name = typeof(T).Name;
        GameObject go = scene.Make(name);
        GameObject muzzle = scene.Make(name + "Muzzle", go.transform);
        muzzle.transform.localPosition = new Vector3(0, 1, 0);
        return SceneBuilder.Add<T>(go, fields.Concat(new object[] { "bulletForce", 10f, "ammo", 5, "maxAmmo", 10, "cameraAmplitude", 2f,
            "firepoint", muzzle, "camera", scene.camera, "ammoText", scene.MakeText(name + "Ammo"), "totalAmmoText", scene.MakeText(name + "Total") }).ToArray());
    }

    // The web holds 1 s after the hit, for the duration it was given.
    private static void UntilTheWebHolds()
    {
        Engine.Run(1f);
        // The extra step after the second lets the hold take effect before the caller measures
        // anything.
        Engine.Step();
    }

    private static void Drag(LevelScene scene, float x, float y)
    {
        // Only OnPointerDown is sent. The stick keeps this position until OnPointerUp or a death
        // releases it.
        scene.joystick.OnPointerDown(new PointerEventData { position = new Vector2(x, y) });
    }

    private static void Press(KeyCode key)
    {
        // The key is down for exactly one step, so a check for a fresh press sees it once.
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    private static void Charge(PlayerH cannon, int frames)
    {
        for (int i = 0; i < frames; i++) cannon._charge();
    }

    private static float StepDistance(LevelScene scene)
    {
        // Measures one step's vertical travel. The call moves the engine forward a frame, so every
        // call costs time.
        float y = scene.player.transform.position.y;
        Engine.Step();
        return scene.player.transform.position.y - y;
    }

    private static int Webs(LevelScene scene) { return scene.player.GetComponentsInChildren<Transform>().Count(t => t.name == "Web(Clone)"); }

    /// <summary>
    /// LastShot and the index-based reads treat the order of this array as the order the shots were
    /// fired.
    /// </summary>
    private static Rigidbody2D[] Shots() { return Object.FindObjectsOfType<Bullet>().Select(b => b.GetComponent<Rigidbody2D>()).ToArray(); }

    private static Rigidbody2D LastShot() { return Shots().Last(); }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // Vectors count as equal when they differ by less than 0.001 in length.
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }
}
