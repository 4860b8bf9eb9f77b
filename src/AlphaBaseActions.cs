using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The boss's moves that its arms and its illusion attack call, and the damage it takes.
/// </summary>
public partial class AlphaBase : HealthBarsystem
{
    public void moveToPosition(Vector3 position)
    {
        // Pushes the boss toward the position as rapidDash pushes it toward the player.
        Vector2 direction = ((Vector2)(position - transform.position)).normalized;
        _rigidbody.AddForce(rdSpeed * Time.deltaTime * direction, ForceMode2D.Impulse);
    }

    Transform FindClosestLocation(GameObject _object)
    {
        Transform closest = null;
        float closestDistance = Mathf.Infinity;
        foreach (GameObject loc in GameObject.FindGameObjectsWithTag("tLocation"))
        {
            float distance = Vector2.Distance(loc.transform.position, _object.transform.position);
            if (distance < closestDistance)
            {
                closest = loc.transform;
                closestDistance = distance;
            }
        }
        return closest;
    }

    void stopValidation()
    {
        // No new attack is decided while the illusion plays.
        timer = delay;
    }

    void spark()
    {
        // Each spark spends one illusion level; with none left the illusion ends.
        if (illusionLevel <= 0) return;
        Transform point = pointsParent[Random.Range(0, pointsParent.Length)];
        Instantiate(assistEnemy, point.position, Quaternion.identity);
        illusionLevel--;
    }

    public void damage(float _damage)
    {
        takeDamage(_damage);
    }
}
