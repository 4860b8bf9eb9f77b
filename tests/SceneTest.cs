using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts with an empty scene, a fresh data folder and the level's statics as a new run
// has them.
public abstract class SceneTest
{
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    protected SceneTest()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        UnityEngine.Random.InitState(7);
        SceneEntityTracking._hasEntered = false;
        AchievementController._level0Stars = new int[6];
        AchievementController._level1Stars = new int[6];
        AchievementController._level2Stars = new int[6];
        AchievementController._level3Stars = new int[6];
        AchievementController._level4Stars = new int[6];
        AchievementController._level5Stars = new int[6];
        AchievementController._challengeCompletion = new int[36];
        AchievementController._previousCompletion = new int[36];
    }

    // A level scene left from Home and played on for the given seconds (2.1 reach its battle).
    protected static LevelScene Begin(int level = 1, float seconds = 0f)
    {
        var scene = new LevelScene(level);
        Engine.Step();
        scene.machine.UpdateGameState(GameState.Setup);
        Engine.Run(seconds);
        return scene;
    }

    protected static float Health(GameObject enemy) { return enemy.GetComponent<EnemyBase>().health; }

    // Sends a hit from the engine: a collision with, or a trigger entered by, that collider.
    protected static void Hit(GameObject target, Collider2D other, bool trigger = false)
    {
        if (trigger) target.SendMessage("OnTriggerEnter2D", other);
        else target.SendMessage("OnCollisionEnter2D", new Collision2D(other));
    }
}
