/// <summary>
/// The damageable part of whatever a bullet, web strand or boss arm hits: the player robot, the
/// enemies and the boss, each handing damage on to its own takeDamage.
/// </summary>
public interface HealthBarsystem
{
    void damage(float _damage);
}
