using UnityEngine;

/// <summary>
/// One trigger of a wave's point parent, with the points where that wave's enemies appear. The
/// player passing it marks it dead and lets the level move on to its next wave.
/// </summary>
public class WaveTrigger : MonoBehaviour
{
    public Transform[] points;
    public bool isDead;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !isDead)
        {
            isDead = true;
            StateMachine.instance.triggerDeath();
        }
    }

    public void DestroyWaveTrigger()
    {
        Destroy(gameObject);
    }
}
