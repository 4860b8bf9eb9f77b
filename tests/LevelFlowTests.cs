/*
 * Drives whole level scenes through the game-state machine and checks what each state turns on or
 * off. It covers the timed move from setup into battle, pause and the map views, death with one
 * revive, victory stars, wave spawning, achievement rewards, leaving the tutorial, saved stars and
 * scene loading. Each test builds a LevelScene or uses the Begin helper, moves simulated time
 * forward with Engine.Step and Engine.Run, and then reads states, active flags, texts and the
 * static AchievementController arrays. Tests that build two scenes call Engine.Reset between them,
 * and some rely on static arrays keeping their values across that reset.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : SceneTest
{
    [Fact]
    public void StartingALevelSwitchesOnItsEnemiesAndEntersBattleAfterTwoSeconds()
    {
        var scene = new LevelScene(1);
        // One engine step runs before Setup is requested, so the scene has been through a frame
        // before the state changes.
        Engine.Step();
        int battles = 0;
        // Only changes into Battle are counted. The event is static, so the handler is removed
        // again before the asserts and does not reach later tests.
        Action<GameState> count = state => battles += state == GameState.Battle ? 1 : 0;
        StateMachine.OnGameStateChanged += count;
        scene.machine.UpdateGameState(GameState.Setup);
        Assert.False(scene["homeCamera"].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Level 1 turns on the enemy pair at indexes 2 and 3 and leaves index 0 off. The alive
        // counter shows the size of that pair.
        Assert.True(scene.enemies[2].activeSelf && scene.enemies[3].activeSelf);
        Assert.False(scene.enemies[0].activeSelf);
        Assert.Equal("2", scene.Text("aliveT"));
        // 1.9 s is still inside the two-second setup delay, and the next 0.2 s (2.1 s in total)
        // crosses it. The Begin(…, 2.1f) calls in other tests use the same time to reach battle.
        Engine.Run(1.9f);
        Assert.Equal(GameState.Setup, scene.machine.state);
        Engine.Run(0.2f);
        StateMachine.OnGameStateChanged -= count;
        Assert.Equal(GameState.Battle, scene.machine.state);
        Assert.Equal(1, battles); // the setup runs once, not again after homeFunction's own
        // Entering battle also puts the active enemies into their battle state, makes them aware
        // and shows the joystick.
        Assert.Equal(EnemyState.Battle, scene.enemies[2].GetComponent<EnemyStateHandler>().state);
        Assert.True(scene.enemies[2].GetComponent<EnemyA>().aware);
        Assert.True(scene.joystick.gameObject.activeSelf);
    }

    [Fact]
    public void LevelZeroUsesTheFirstPairAnAlphaLevelOneItsPairAndLevelTwoOpensTheTutorial()
    {
        var zero = new LevelScene(0);
        Engine.Step();
        zero.machine.UpdateGameState(GameState.Setup);
        Assert.True(zero.enemies[0].activeSelf && zero.enemies[1].activeSelf);
        // Level 0 uses the first pair instead and keeps primaryR hidden.
        Assert.False(zero["primaryR"].activeSelf);
        Engine.Reset();
        var alpha = new LevelScene(1);
        // alphaLevel makes the pair depend on Unity's Random. The seed is set after the step and
        // before Setup, where the pick is made.
        alpha.machine.alphaLevel = true;
        Engine.Step();
        UnityEngine.Random.InitState(2); // the random pick is 2
        alpha.machine.UpdateGameState(GameState.Setup);
        Assert.True(alpha.enemies[2].activeSelf && alpha.enemies[3].activeSelf);
        Engine.Reset();
        // Level 2 is given the same 2.1 s but ends in Tutorial rather than Battle, with its
        // Trigger object shown.
        LevelScene two = Begin(2, 2.1f);
        Assert.Equal(GameState.Tutorial, two.machine.state);
        Assert.True(two["Trigger"].activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndSwapsTheMapsUntilResumed()
    {
        LevelScene scene = Begin(1, 2.1f);
        // mapView called outside Pause is expected to leave the map hidden.
        scene.machine.mapView();
        Assert.False(scene["map"].activeSelf);
        scene.machine.pause();
        Assert.Equal(GameState.Pause, scene.machine.state);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(scene["pauseCanvas"].activeSelf);
        Assert.False(scene.joystick.gameObject.activeSelf);
        // Inside Pause, mapView and minimapView swap which pair of map objects is shown.
        scene.machine.mapView();
        Assert.True(scene["map"].activeSelf && scene["mapC"].activeSelf);
        Assert.False(scene["minimap"].activeSelf || scene["minimapC"].activeSelf);
        scene.machine.minimapView();
        Assert.True(scene["minimap"].activeSelf && !scene["map"].activeSelf);
        // resetTS during Pause keeps time stopped. Only resume puts the time scale back to 1.
        scene.machine.resetTS();
        Assert.Equal(0f, Time.timeScale);
        scene.machine.resume();
        Assert.Equal(GameState.Battle, scene.machine.state);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(scene["pauseCanvas"].activeSelf);
        // A second resume keeps the state at Battle and does not move it anywhere else.
        scene.machine.resume();
        Assert.Equal(GameState.Battle, scene.machine.state);
    }

    [Fact]
    public void HeldTouchZoomsTheCameraInAndReleaseZoomsItBack()
    {
        LevelScene scene = Begin(1, 2.1f);
        // The Began touch stays in the input for the following steps. After two steps the field of
        // view is expected at 69.5 to three decimals, and two more seconds bring it into 60–65.
        Input.SetTouches(new Touch { phase = TouchPhase.Began });
        Engine.Step();
        Engine.Step();
        Assert.Equal(69.5f, scene.camera.m_Lens.FieldOfView, 3);
        Engine.Run(2f);
        float zoomed = scene.camera.m_Lens.FieldOfView;
        Assert.InRange(zoomed, 60f, 65f);
        // Clearing the touches releases the hold, and half a second later the view has widened
        // past the held value.
        Input.SetTouches();
        Engine.Run(0.5f);
        Assert.True(scene.camera.m_Lens.FieldOfView > zoomed);
    }

    [Fact]
    public void FirstDeathOffersReviveAndTheSecondEndsTheGame()
    {
        LevelScene scene = Begin(1, 2.1f);
        Sound[] sounds = scene["Audio"].GetComponent<AudioManager>().sounds;
        // Playing BGM starts sounds[2]. On death, sounds[0] is expected to start and BGM to stop.
        scene["Audio"].GetComponent<AudioManager>()._Play("BGM");
        Assert.True(sounds[2].source.isPlaying);
        // 150 damage is more than the 100 health. One step later the player is gone and the level
        // waits in Revive with time stopped.
        scene.robot.takeDamage(150);
        Engine.Step();
        Assert.False(scene.player.activeSelf);
        Assert.Equal(GameState.Revive, scene.machine.state);
        Assert.True(scene["revivePanel"].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(sounds[0].source.isPlaying && !sounds[2].source.isPlaying);
        // In Revive the pause button is checked for this exact normal colour.
        Assert.Equal((Color)new Color32(185, 255, 202, 255), scene["pauseButton"].GetComponent<Button>().colors.normalColor);
        // revive restores full health and Battle. The second death then goes straight to GameOver,
        // so only one revive is offered.
        scene.machine.revive();
        Assert.True(scene.player.activeSelf);
        Assert.Equal(100f, scene.robot.health);
        Assert.Equal(GameState.Battle, scene.machine.state);
        Assert.False(scene["revivePanel"].activeSelf);
        scene.robot.takeDamage(100);
        Engine.Step();
        Assert.Equal(GameState.GameOver, scene.machine.state);
        Assert.True(scene["gameOverPanel"].activeSelf);
        Assert.Equal("You killed 0/4 enemies.", scene.Text("killedText"));
    }

    [Fact]
    public void VictoryTintsAStarPerLeadingDigitOfTheScore()
    {
        LevelScene scene = Begin(1, 2.1f);
        // With a score of 2750 the asserts expect Star0 and Star1 tinted and Star2 left white,
        // which matches the leading digit 2.
        scene.machine.score = 2750;
        scene.machine.UpdateGameState(GameState.Victory);
        Assert.True(scene["victoryCanvas"].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Color[] colors = new[] { "Star0", "Star1", "Star2" }.Select(s => scene[s].GetComponent<Image>().color).ToArray();
        Assert.Equal(new[] { (Color)new Color32(64, 247, 23, 255), new Color32(64, 247, 23, 255), Color.white }, colors);
    }

    [Fact]
    public void VignetteFadesInOnlyWhenAHitCrossesAFifthOfMaxHealth()
    {
        LevelScene scene = Begin();
        var vignette = scene["LowHP"].GetComponent<UnityEngine.Rendering.Volume>();
        // 81 damage takes health from 100 to 19, below a fifth of max (20), so the vignette weight
        // becomes 0.3. A further 5 leaves it unchanged. After revive, a 10-point hit leaves health
        // at 90 and the weight reads 0.27.
        scene.robot.takeDamage(81);
        Assert.Equal(0.3f, vignette.weight, 4);
        scene.robot.takeDamage(5);
        Assert.Equal(0.3f, vignette.weight, 4);
        scene.robot.revive();
        scene.robot.takeDamage(10);
        Assert.Equal(0.27f, vignette.weight, 4);
    }

    [Fact]
    public void SwitchingRobotsAfterTheCooldownSpawnsWaveZeroAndDeadTriggersBringTheNext()
    {
        LevelScene scene = Begin(1, 2.1f);
        // Right after battle starts the switch is still on cooldown, so this first call shows no
        // cooldown marker. The call two seconds later goes through.
        scene.machine.switchRobots();
        Assert.False(scene["switchCooldown"].activeSelf);
        Engine.Run(2f);
        scene.machine.switchRobots();
        Assert.True(scene["switchCooldown"].activeSelf);
        Assert.True(scene.player.GetComponent<EventHandler>().charactersSwitched);
        Assert.False(scene["Switch"].GetComponent<EventController>().isActive);
        Assert.True(scene["SwitchMarker"].activeSelf);
        // 0.9 s after the switch no enemy has spawned yet (4 children). By 2.6 s two more exist,
        // making 6.
        Engine.Run(0.9f);
        Assert.Equal(4, scene.enemyParent.childCount);
        Engine.Run(1.7f);
        Assert.Equal(6, scene.enemyParent.childCount);
        Transform spawned = scene.enemyParent.GetChild(4);
        // The first spawned enemy (child 4) stands at (6, 6, 0) and is already in its battle
        // state.
        Assert.Equal(new Vector3(6, 6, 0), spawned.position);
        Assert.Equal(EnemyState.Battle, spawned.GetComponent<EnemyStateHandler>().state);
        spawned.GetComponent<EnemyBase>().takeDamage(100);
        Assert.Equal("You killed 2/4 enemies.", scene.Text("killedText"));
        Engine.Run(1.5f);
        // The cooldown marker is off again 1.5 s later, when the trigger is hit.
        Assert.False(scene["switchCooldown"].activeSelf);
        GameObject trigger = scene["WaveTrigger0_0"];
        // The player's collider touching WaveTrigger0_0 marks the trigger dead. 2.6 s later two
        // more enemies have appeared, making 8 children.
        Hit(trigger, scene.player.GetComponent<Collider2D>(), true);
        Assert.True(trigger.GetComponent<WaveTrigger>().isDead);
        Engine.Run(2.6f);
        Assert.Equal(8, scene.enemyParent.childCount);
        scene.enemies[2].GetComponent<EnemyBase>().takeDamage(100);
        Assert.Equal("You killed 4/3 enemies.", scene.Text("killedText"));
    }

    [Fact]
    public void GameOverWithNewStarsShowsVictoryAndTheSingleShotReward()
    {
        LevelScene scene = Begin(1, 2.1f);
        // Setting a level-1 star here and turning on the two elimination markers is what lets
        // GameOver become victory. In the tier test below no star is set, and the game-over panel
        // stays.
        AchievementController._level1Stars[2] = 1;
        scene["elimination"].SetActive(true);
        scene["dElimination"].SetActive(true);
        scene.machine.score = 1234;
        scene.machine.UpdateGameState(GameState.GameOver);
        // 1.6 s into GameOver the singleShot2 reward shows 20 and entry 8 of _challengeCompletion
        // is set. Two seconds later the reward is hidden and the victory canvas replaces the
        // game-over panel. After another 2.5 s the score appears as the achievement reward.
        Engine.Run(1.6f);
        Assert.True(scene["singleShot2"].activeSelf);
        Assert.Equal("20", scene.Text("rewardText"));
        Assert.Equal(1, AchievementController._challengeCompletion[8]);
        Engine.Run(2f);
        Assert.False(scene["singleShot2"].activeSelf);
        Assert.True(scene["victoryCanvas"].activeSelf);
        Assert.False(scene["gameOverPanel"].activeSelf);
        Engine.Run(2.5f);
        Assert.Equal("1234", scene.Text("achievementReward"));
    }

    [Fact]
    public void AReloadedLevelComparesAgainstTheFirstEntrysSnapshot()
    {
        // The snapshot comes from the first scene's entry. Values set afterwards, before the
        // reset, are not in it, so _previousCompletion[0] stays 0 even though entry 0 was set to
        // 1.
        new LevelScene();
        Engine.Step();
        AchievementController._level0Stars[0] = 1;
        // Completion is replaced by a fresh 36-entry array before entry 0 is marked.
        AchievementController._challengeCompletion = new int[36];
        AchievementController._challengeCompletion[0] = 1;
        Engine.Reset();
        LevelScene reloaded = Begin(1, 2.1f);
        reloaded.machine.UpdateGameState(GameState.GameOver);
        Engine.Run(1.6f);
        Assert.Equal(0, AchievementController._previousCompletion[0]);
    }

    [Fact]
    public void AchievementTiersFollowTheMarkersAndNeedNewStarsForVictory()
    {
        LevelScene scene = Begin(1, 2.1f);
        // All three elimination markers plus singleShot_ give tier 3 (singleShot3), with an empty
        // reward text.
        scene["elimination"].SetActive(true);
        scene["dElimination"].SetActive(true);
        scene["tElimination"].SetActive(true);
        scene["singleShot_"].SetActive(true);
        scene.machine.UpdateGameState(GameState.GameOver);
        Engine.Run(1.6f);
        Assert.True(scene["singleShot3"].activeSelf);
        Assert.Equal("", scene.Text("rewardText"));
        // With no new star, GameOver stays on the game-over panel once the reward delay has
        // passed.
        Engine.Run(5f);
        Assert.False(scene["victoryCanvas"].activeSelf);
        Assert.True(scene["gameOverPanel"].activeSelf);
        // addAchievements accumulates: 10 and then 30 show as 40.
        scene.machine.addAchievements(10);
        scene.machine.addAchievements(30);
        Assert.Equal("40", scene.Text("rewardText"));
    }

    [Fact]
    public void LeavingTheTutorialMovesToTheNextLevelOnce()
    {
        LevelScene scene = Begin(2, 2.1f);
        // exitTutorial stores Tut = 1 in PlayerPrefs, sets level 0's first star and moves the
        // level text to 3. It also shows the home camera and volume and sets the screen to
        // 1600×900 fullscreen.
        scene.machine.exitTutorial();
        Assert.Equal(1, PlayerPrefs.GetInt("Tut"));
        Assert.Equal(1, AchievementController._level0Stars[0]);
        Assert.Equal("3", scene.Text("levelText"));
        Assert.True(scene["homeCamera"].activeSelf && scene["homeVol"].activeSelf);
        Assert.Equal((1600, 900, true), (Screen.width, Screen.height, Screen.fullScreen));
        // With the star cleared, a second exit changes nothing: the text stays 3 and the star
        // stays 0. The move therefore happens only once.
        AchievementController._level0Stars[0] = 0;
        scene.machine.exitTutorial();
        Assert.Equal("3", scene.Text("levelText"));
        Assert.Equal(0, AchievementController._level0Stars[0]);
    }

    [Fact]
    public void ResetChallengesClearsAllStars()
    {
        var scene = new LevelScene();
        AchievementController._level0Stars[1] = AchievementController._level5Stars[5] = 1;
        // resetChallenges is expected to zero all six entries of both star arrays checked here.
        scene.machine.resetChallenges();
        Assert.All(new[] { AchievementController._level0Stars, AchievementController._level5Stars }, stars => Assert.Equal(new int[6], stars));
    }

    [Fact]
    public void StarsSavedOnQuitComeBackInTheNextRun()
    {
        new LevelScene();
        AchievementController._level3Stars[4] = 1;
        // Engine.Quit saves the stars. After the reset the array is cleared by hand, so only a
        // load by the new scene can bring star 4 of level 3 back. Entry 22 of completion is
        // expected to be set along with it.
        Engine.Quit();
        Engine.Reset();
        AchievementController._level3Stars = new int[6];
        new LevelScene();
        Assert.Equal(1, AchievementController._level3Stars[4]);
        Assert.Equal(1, AchievementController._challengeCompletion[22]);
    }

    [Fact]
    public void SceneChangersLoadTheNamedScene()
    {
        var level = new LevelScene();
        // The SceneChanger on the state machine, on the shop and on the lobby each make the named
        // scene active.
        level.machine.SceneChanger("levelMenu");
        Assert.Equal("levelMenu", SceneManager.GetActiveScene().name);
        new ShopScene().shop.SceneChanger("shop");
        Assert.Equal("shop", SceneManager.GetActiveScene().name);
        new GameObject("Lobby").AddComponent<LevelLobbyManager>().SceneChanger("home");
        Assert.Equal("home", SceneManager.GetActiveScene().name);
    }
}
