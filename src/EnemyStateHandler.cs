using UnityEngine;

/// <summary>
/// Keeps an enemy's state; in battle its attack script is aware of the player, on patrol it is not.
/// </summary>
public class EnemyStateHandler : MonoBehaviour
{
    public EnemyState state;

    public void UpdateEnemyState(EnemyState _newState)
    {
        state = _newState;
        bool aware = state == EnemyState.Battle;
        if (TryGetComponent(out EnemyA enemyA))
            enemyA.aware = aware;
        if (TryGetComponent(out EnemyC enemyC))
            enemyC.aware = aware;
    }
}
