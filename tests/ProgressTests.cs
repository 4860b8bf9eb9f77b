/*
 * Checks the audio manager, the shop and the level lobby, and checks that shop progress survives a
 * restart through the save file in the per-test data folder that SceneTest sets up. Shop tests
 * build a ShopScene with OpenShop. They move through robots with Browse, which ends with updateUI
 * because the arrows alone leave the panel unchanged. They simulate closing the game with
 * Engine.Quit and reopen it with Restart. Restart opens with zero coins, so any currency seen
 * afterwards must come from the save. Footstep starts the footstep coroutine and runs the engine
 * just past its 0.1 s delay.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : SceneTest
{
    /// <summary>
    /// The tests expect the save here, inside the fresh temporary folder that SceneTest publishes
    /// as PERSISTENT_DATA_PATH, so a test can tell whether anything was written by checking
    /// File.Exists.
    /// </summary>
    private string SavePath { get { return Path.Combine(dataPath, "save.json"); } }

    /// <summary>
    /// Defaults to 250 coins and steps the engine once after building, so the shop panel already
    /// shows its texts when the test reads them.
    /// </summary>
    private static ShopScene OpenShop(int currency = 250)
    {
        var scene = new ShopScene(currency);
        Engine.Step();
        return scene;
    }

    // The game is closed and started again on the same data folder.
    private static ShopScene Restart()
    {
        // The data folder and its environment variable are kept, so a file written before the
        // reset is read again by the new shop.
        Engine.Reset();
        return OpenShop(0);
    }

    private static void Browse(ShopScene scene, int steps)
    {
        // The sign of steps picks the arrow and its size the number of presses: 2 is two right
        // presses and -1 one left press.
        for (int i = 0; i < Math.Abs(steps); i++)
        {
            if (steps > 0) scene.shop.right();
            else scene.shop.left();
        }
        // updateUI runs once after all presses, because the arrow calls by themselves do not
        // refresh the name or buttons.
        scene.shop.updateUI();
    }

    /// <summary>
    /// Stat bars are Images whose fillAmount is the stat's share; Scout's bars read 2.1/4.1 ≈
    /// 0.5122.
    /// </summary>
    private static float Fill(ShopScene scene, string bar) { return scene[bar].GetComponent<Image>().fillAmount; }

    private static void Footstep(AudioManager audio, string second = "Step2")
    {
        // Running 0.12 s passes the 0.1 s delay by 0.02 s, so the step clip has started when this
        // returns. Passing "Jump" as the second name drives the unknown-clip case.
        audio.StartCoroutine(audio.footstepPlay("Step1", second, 0.1f));
        Engine.Run(0.12f);
    }

    [Fact]
    public void SoundsPlayPauseResumeStopAndChangeVolumeByName()
    {
        var scene = new LevelScene();
        AudioManager audio = scene.robot.audioManager;
        // Each of the five sounds has its own AudioSource, and sound 0's source sits on the player
        // object.
        Assert.Equal(5, audio.sounds.Select(s => s.source).Distinct().Count());
        Assert.Same(scene.player, audio.sounds[0].source.gameObject);
        AudioSource talk = audio.sounds[2].source;
        // initiateSFX, sent by message as the engine would, is what starts RobotTalk, which is
        // sound 2.
        scene.player.SendMessage("initiateSFX");
        Assert.True(talk.isPlaying);
        audio._Pause("RobotTalk");
        Assert.False(talk.isPlaying);
        audio._Resume("RobotTalk");
        Assert.True(talk.isPlaying);
        audio.increaseVol("RobotTalk", 0.3f);
        // The volume ends at exactly the requested 0.3.
        Assert.Equal(0.3f, talk.volume);
        audio._Stop("RobotTalk");
        Assert.False(talk.isPlaying);
        // After _Stop, none of the five sources is playing.
        Assert.DoesNotContain(audio.sounds, s => s.source.isPlaying);
    }

    [Fact]
    public void AnUnknownSoundNameOnlyLogsAWarning()
    {
        var scene = new LevelScene();
        AudioManager audio = scene.robot.audioManager;
        // Step1 is started first so the last checks can see which sources the bad-name calls
        // touched: index 3 must still be playing.
        audio._Play("Step1");
        var log = new StringWriter();
        TextWriter stderr = Console.Error;
        // Warnings go to Console.Error, so it is redirected into a StringWriter and restored in
        // finally, even if a call throws.
        Console.SetError(log);
        try
        {
            audio._Play("Jump");
            audio._Stop("Jump");
            audio._Pause("Jump");
            audio._Resume("Jump");
            audio.increaseVol("Jump", 0f);
            audio.footstepStop("Step1", "Jump");
        }
        finally
        {
            Console.SetError(stderr);
        }
        // Six calls each log one warning, footstepStop included, so the count is exactly six.
        Assert.Equal(6, Regex.Matches(log.ToString(), "Warning: Sound : Jump not found!").Count);
        Assert.Equal(new[] { false, false, false, true, false }, audio.sounds.Select(s => s.source.isPlaying));
        // increaseVol with an unknown name leaves every volume at 1.
        Assert.All(audio.sounds, s => Assert.Equal(1f, s.source.volume));
    }

    [Fact]
    public void FootstepsAlternateBetweenTheTwoStepClipsAfterTheDelay()
    {
        var scene = new LevelScene();
        // Puts the state machine in Setup, as SceneTest.Begin does, before any footstep is played.
        scene.machine.UpdateGameState(GameState.Setup);
        AudioManager audio = scene.robot.audioManager;
        AudioSource step1 = audio.sounds[3].source, step2 = audio.sounds[4].source;
        // With an unknown second clip, neither step clip is playing after the delay.
        Footstep(audio, "Jump");
        Assert.False(step1.isPlaying || step2.isPlaying);
        audio.StartCoroutine(audio.footstepPlay("Step1", "Step2", 0.1f));
        // 0.06 s is short of the 0.1 s delay, so nothing plays yet. The next 0.06 s brings the
        // total to 0.12 s, past it.
        Engine.Run(0.06f);
        Assert.False(step1.isPlaying || step2.isPlaying);
        Engine.Run(0.06f);
        // Which clip comes first is left open: the code and its comment disagree.
        AudioSource first = step1.isPlaying ? step1 : step2, other = first == step1 ? step2 : step1;
        Assert.True(first.isPlaying);
        Assert.False(other.isPlaying);
        // Each footstepStop followed by a new Footstep plays the clip that did not play last time,
        // so the clips alternate first, other, first.
        audio.footstepStop("Step1", "Step2");
        Assert.False(first.isPlaying);
        Footstep(audio);
        Assert.True(other.isPlaying);
        Assert.False(first.isPlaying);
        audio.footstepStop("Step1", "Step2");
        Footstep(audio);
        Assert.True(first.isPlaying);
        // The clips play at fixed volumes of 0.75 for Step1 and 0.35 for Step2.
        Assert.Equal(0.75f, step1.volume);
        Assert.Equal(0.35f, step2.volume);
    }

    [Fact]
    public void MenuMusicStartsAndStopsTheBgmSound()
    {
        var scene = new SceneBuilder();
        // The manager gets two sounds, Click at index 0 and BGM at index 1, and the menu manager
        // is wired to it through its "manager" field.
        var audio = SceneBuilder.Add<AudioManager>(scene.Make("Audio"), "sounds", LevelScene.Sounds("Click", "BGM"));
        var menu = SceneBuilder.Add<MenuAudioManager>(scene.Make("MenuAudio"), "manager", audio);
        scene.Load();
        menu.playBgm();
        Assert.True(audio.sounds[1].source.isPlaying);
        Assert.False(audio.sounds[0].source.isPlaying);
        menu.stopBgm();
        // Resuming after stopBgm leaves BGM silent, which shows the music was stopped rather than
        // paused.
        audio._Resume("BGM");
        Assert.False(audio.sounds[1].source.isPlaying);
    }

    [Fact]
    public void ProgressMadeInTheShopComesBackAfterARestart()
    {
        // Buying Brute, which costs 100, takes 250 down to 150. Equipping makes Brute the primary
        // robot, and the level fields are set directly before Quit writes the save.
        var scene = OpenShop();
        Browse(scene, 1);
        scene.shop.buy();
        scene.shop.equip();
        scene.resources.levelData = new[] { new LevelData { challenges = new[] { new Challenge { challenge = 3, completion = 1, reward = 50 } } } };
        scene.resources.unlockedLevels = 2;
        scene.resources.played = true;
        Engine.Quit();

        scene = Restart();
        ResourceManager resources = scene.resources;
        // Restart opened with 0 coins, so the 150 can only come from the file.
        Assert.Equal(150, resources.currency);
        // The equipped robot is in the saved list, so loading doesn't append it again.
        Assert.Equal(new[] { scene.robots[0], scene.robots[1] }, resources.boughtC);
        Assert.Same(scene.robots[1], resources.equippedC);
        Challenge challenge = resources.levelData[0].challenges[0];
        Assert.Equal((3, 1, 50), (challenge.challenge, challenge.completion, challenge.reward));
        Assert.Equal(2, resources.unlockedLevels);
        Assert.True(resources.played);
        // exitTime is saved as a date string that DateTime.Parse reads back, within a minute of
        // now.
        Assert.InRange(DateTime.Now - DateTime.Parse(resources.exitTime), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        Assert.Equal("Robot Brute", scene.Text("name"));
        // After the restart, the shop shows the equipped Brute and places a BruteModel clone under
        // CharacterPos.
        Assert.Equal("BruteModel(Clone)", scene["CharacterPos"].transform.GetChild(0).name);
    }

    [Fact]
    public void WithoutASaveTheSceneValuesStayAndARewardIsSavedAtOnce()
    {
        var scene = OpenShop(40);
        // With no file to load, the 40 coins and the default Scout-only list given to the scene
        // are kept.
        Assert.False(File.Exists(SavePath));
        Assert.Equal(40, scene.resources.currency);
        Assert.Equal(new[] { scene.robots[0] }, scene.resources.boughtC);
        Assert.Same(scene.robots[0], scene.resources.equippedC);
        // 40 + 60 = 100. The restart below reads 100 with no Quit in between, so currencyReward
        // writes the save immediately.
        scene.resources.currencyReward(60);
        Assert.Equal(100, scene.resources.currency);
        Assert.Equal(100, Restart().resources.currency);
    }

    [Fact]
    public void ASaveThatFailsToLoadIsNotOverwrittenOnQuit()
    {
        // The test's name calls this save one that fails to load. After Quit the file must still
        // hold these exact characters.
        string json = "{\"currency\":5,\"boughtC\":[7],\"equippedC\":0}";
        File.WriteAllText(SavePath, json);
        new ShopScene();
        Engine.Quit();
        Assert.Equal(json, File.ReadAllText(SavePath));
    }

    [Fact]
    public void ShopOpensOnTheEquippedRobotWithItsModelAndPanel()
    {
        var scene = OpenShop();
        Assert.Equal("Robot Scout", scene.Text("name"));
        Assert.Equal("Scout robot", scene.Text("description"));
        Assert.Equal("250", scene.Text("coins"));
        Assert.Equal("0", scene.Text("cost"));
        // Scout is the first robot and already equipped, so the equipped mark and the right arrow
        // show, while buy, equip, lock and the left arrow stay hidden.
        Assert.True(scene["equippedP"].activeSelf && scene["rightButton"].activeSelf);
        foreach (string hidden in new[] { "buyButton", "equipButton", "equipPanel", "equippedS", "trialButton", "inTrialButton", "_lock",
            "leftButton", "buyFullGameText" })
        {
            Assert.False(scene[hidden].activeSelf, hidden);
        }
        // Bars are compared to four decimal places, so float rounding in 2.1f / 4.1f does not
        // matter.
        Assert.Equal(2.1f / 4.1f, Fill(scene, "speed"), 4);
        Assert.Equal(2.1f / 4.1f, Fill(scene, "damage"), 4);
        Assert.Equal(2.1f / 4.1f, Fill(scene, "health"), 4);
        Transform model = scene["CharacterPos"].transform.GetChild(0);
        Assert.Equal("ScoutModel(Clone)", model.name);
        Animator animator = model.GetComponent<Animator>();
        // Exit is set first so the checks below show that the upgrade calls leave it cleared while
        // setting Enter and Attack.
        animator.SetTrigger("Exit");
        scene.shop.upgradeEnter();
        scene.shop.upgradeD();
        Assert.True(animator.GetBool("Enter") && animator.GetBool("Attack"));
        Assert.False(animator.GetBool("Exit"));
        // ExitScene makes mainMenu the active scene.
        scene.shop.ExitScene();
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ArrowsChangeTheRobotShownOnceUpdateUIRuns()
    {
        var scene = OpenShop();
        // The right arrow alone leaves the name on Scout until updateUI runs.
        scene.shop.right();
        Assert.Equal("Robot Scout", scene.Text("name"));
        scene.shop.updateUI();
        Assert.Equal("Robot Brute", scene.Text("name"));
        Assert.Equal("Brute robot", scene.Text("description"));
        Assert.Equal("100", scene.Text("cost"));
        // An unbought robot shows its 100-coin cost together with the buy, trial and both arrow
        // buttons.
        foreach (string shown in new[] { "buyButton", "trialButton", "leftButton", "rightButton", "buyFullGameText" })
            Assert.True(scene[shown].activeSelf, shown);
        foreach (string hidden in new[] { "equipButton", "inTrialButton", "equippedP", "_lock" })
            Assert.False(scene[hidden].activeSelf, hidden);
        Assert.Equal(3.1f / 4.1f, Fill(scene, "speed"), 4);
        // The robot at index 2 is locked. Its lock shows, its description is replaced with the
        // unlock text, its right arrow is hidden and its health bar is full.
        Browse(scene, 1);
        Assert.True(scene["_lock"].activeSelf);
        Assert.Equal("Unlock in-game to use.", scene.Text("description"));
        Assert.False(scene["rightButton"].activeSelf);
        Assert.Equal(1f, Fill(scene, "health"), 4);
        Browse(scene, -1);
        Assert.Equal("Robot Brute", scene.Text("name"));
        Assert.False(scene["_lock"].activeSelf);
    }

    [Fact]
    public void BuyingTakesTheCostOnlyWhenTheCoinsCoverIt()
    {
        var scene = OpenShop(100);
        // Buying the locked robot at index 2 changes neither coins nor ownership and writes no
        // save.
        Browse(scene, 2);
        scene.shop.buy();
        Assert.Equal(100, scene.resources.currency);
        Assert.False(scene.robots[2].bought);
        Assert.False(File.Exists(SavePath));
        Browse(scene, -1);
        // Brute's cost of 100 exactly matches the 100 coins, leaving 0. The buy button then gives
        // way to the equip button.
        scene.shop.buy();
        Assert.Equal("0", scene.Text("coins"));
        Assert.True(scene.robots[1].bought);
        Assert.True(scene["equipButton"].activeSelf);
        Assert.False(scene["buyButton"].activeSelf || scene["buyFullGameText"].activeSelf);
        // Restart shows both the 0 coins and the purchase, so buying saves at once.
        scene = Restart();
        Assert.Equal(0, scene.resources.currency);
        Assert.True(scene.robots[1].bought);
    }

    [Fact]
    public void EquipMakesARobotPrimaryThenSecondaryAndLeavesASecondaryOnlyOne()
    {
        var scene = OpenShop();
        Browse(scene, 1);
        scene.shop.buy();
        // The first equip makes Brute primary and unequips Scout. Equipping Brute again also marks
        // it secondary while it stays equipped.
        scene.shop.equip();
        Assert.Same(scene.robots[1], scene.resources.equippedC);
        Assert.True(scene.robots[1].equipped && scene["equippedP"].activeSelf);
        Assert.False(scene.robots[0].equipped || scene["equipButton"].activeSelf);
        scene.shop.equip();
        Assert.True(scene.robots[1].secondaryEquipped && scene.robots[1].equipped);
        Assert.False(scene["equippedS"].activeSelf);
        Browse(scene, -1);
        // Equipping Scout makes it primary again. Browsing back to Brute then shows its secondary
        // mark and the equip button.
        scene.shop.equip();
        Assert.Same(scene.robots[0], scene.resources.equippedC);
        Browse(scene, 1);
        Assert.True(scene["equippedS"].activeSelf && scene["equipButton"].activeSelf);
        Assert.False(scene["equippedP"].activeSelf);
        // Equipping the secondary Brute leaves Scout primary and Brute no longer equipped.
        scene.shop.equip();
        Assert.Same(scene.robots[0], scene.resources.equippedC);
        Assert.False(scene.robots[1].equipped);
        Browse(scene, -1);
        scene.shop.equip(); // the new secondary takes the mark from the old one
        Assert.True(scene.robots[0].secondaryEquipped && !scene.robots[1].secondaryEquipped);
    }

    [Fact]
    public void EquippingALockedRobotShowsTheErrorPanelInstead()
    {
        var scene = OpenShop();
        Browse(scene, 2);
        scene.shop.buy();
        // Buying and equipping the locked robot opens the error panel, and Scout stays equipped.
        scene.shop.equip();
        Assert.True(scene["errorPanel"].activeSelf);
        Assert.Same(scene.robots[0], scene.resources.equippedC);
        Assert.False(scene.robots[2].equipped);
        scene.shop.disableErrorPanel();
        Assert.False(scene["errorPanel"].activeSelf);
    }

    [Fact]
    public void ATrialNeedsTheAdThenPutsTheRobotOnTrialAndSaves()
    {
        var scene = OpenShop();
        Browse(scene, 1);
        // The checks right after StartCoroutine see its effects, so they happen before its first
        // yield. Without trialAd, nothing is equipped and no save appears.
        scene.shop.StartCoroutine(scene.shop.activateTrail());
        Assert.Same(scene.robots[0], scene.resources.equippedC);
        Assert.False(File.Exists(SavePath));
        // With trialAd set, Brute is equipped on trial with trialUsed still false and a trialReset
        // of 60. Restart reads the 60 back, so the trial is saved.
        scene.shop.trialAd = true;
        scene.shop.StartCoroutine(scene.shop.activateTrail());
        Assert.Same(scene.robots[1], scene.resources.equippedC);
        Assert.True(scene.robots[1].equipped && scene.robots[1].trial);
        Assert.False(scene.robots[1].trialUsed || scene.robots[0].equipped);
        Assert.Equal(60f, scene.resources.trialReset);
        scene.shop.updateUI();
        Assert.True(scene["inTrialButton"].activeSelf);
        Assert.Equal(60f, Restart().resources.trialReset);
    }

    [Fact]
    public void LevelMenuLocksLevelsShowsALevelsChallengesAndBackClosesThePanelFirst()
    {
        var scene = new SceneBuilder();
        GameObject manager = scene.Make("ResourceManager");
        manager.AddComponent<SaveSystem>();
        Challenge met = new Challenge { completion = 3, requiredCompletion = 3, reward = 20 };
        Challenge unmet = new Challenge { completion = 2, requiredCompletion = 5, reward = 50 };
        // One level is unlocked and the third level's data holds an unmet challenge (2 of 5)
        // followed by a met one (3 of 3).
        SceneBuilder.Add<ResourceManager>(manager, "unlockedLevels", 1, "levelData", new[] { new LevelData(), new LevelData(),
            new LevelData { challenges = new[] { unmet, met } } });
        var lobby = SceneBuilder.Add<LevelLobbyManager>(scene.Make("LevelLobby"), "levelPanel", scene.Make("levelPanel", null, false),
            "homeBack", scene.Make("homeBack"), "levelBack", scene.Make("levelBack", null, false), "levelNo", scene.MakeText("levelNo"),
            "levelLocks", new[] { scene.Make("lock0"), scene.Make("lock1"), scene.Make("lock2") },
            "challengeTexts", new[] { scene.MakeText("text0"), scene.MakeText("text1") },
            "challengeRewards", new[] { scene.MakeText("reward0"), scene.MakeText("reward1") },
            "challengeStars", new[] { scene.Make("star0"), scene.Make("star1", null, false) });
        scene.Load();
        // The scene is loaded and then stepped once so the lobby has set its locks before they are
        // read.
        Engine.Step();
        Assert.False(scene["lock1"].activeSelf); // levels up to the unlocked one are open
        Assert.True(scene["lock2"].activeSelf);
        // showLevelData(2) fills each challenge line as completion/required with its reward,
        // giving "2/5 50" and "3/3 20". Only met challenges show their star, whatever the star's
        // starting state.
        lobby.showLevelData(2);
        Assert.True(scene["levelPanel"].activeSelf && scene["levelBack"].activeSelf);
        Assert.False(scene["homeBack"].activeSelf);
        Assert.Equal("2", scene.Text("levelNo"));
        Assert.Equal("2/5 50 3/3 20", string.Join(" ", scene.Text("text0"), scene.Text("reward0"), scene.Text("text1"), scene.Text("reward1")));
        Assert.False(scene["star0"].activeSelf);
        Assert.True(scene["star1"].activeSelf);
        // The first back press only closes the panel and restores homeBack, leaving the active
        // scene unchanged.
        lobby.hideLevelData();
        Assert.False(scene["levelPanel"].activeSelf || scene["levelBack"].activeSelf);
        Assert.True(scene["homeBack"].activeSelf);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        // A second back press, with the panel already closed, loads levelMenu.
        lobby.hideLevelData();
        Assert.Equal("levelMenu", SceneManager.GetActiveScene().name);
        // SceneChanger makes the named scene active.
        lobby.SceneChanger("level2");
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
    }
}
