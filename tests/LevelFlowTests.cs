using UnityEngine;
using Xunit;

public class LevelFlowTests : SceneTest
{
    [Fact]
    public void StartingALevelSwitchesOnItsEnemiesAndEntersBattleAfterTwoSeconds()
    {
        var scene = new LevelScene(1);
        Engine.Step();
        scene.machine.UpdateGameState(GameState.Setup);
        Assert.False(scene["homeCamera"].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(scene.enemies[2].activeSelf && scene.enemies[3].activeSelf);
        Assert.False(scene.enemies[0].activeSelf);
        Engine.Run(1.9f);
        Assert.Equal(GameState.Setup, scene.machine.state);
        Engine.Run(0.2f);
        Assert.Equal(GameState.Battle, scene.machine.state);
        Assert.Equal(EnemyState.Battle, scene.enemies[2].GetComponent<EnemyStateHandler>().state);
        Assert.True(scene.enemies[2].GetComponent<EnemyA>().aware);
        Assert.True(scene.joystick.gameObject.activeSelf);
    }
}
