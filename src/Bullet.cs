/*
 * Sets up a projectile's physics from its serialized type string and applies that type's effect
 * when it hits something. Awake picks the Rigidbody2D settings: Air flies with no gravity or drag,
 * and any other type becomes a solid body with light gravity. OnCollisionEnter2D and
 * OnTriggerEnter2D share the same per-type handling. The bullet is destroyed, the hit object's
 * HealthBarsystem, if it has one, takes damage, and the effect prefab spawns at the bullet.
 * Exploding also damages enemyLayer colliders within radius 10, and Incendiary leaves a clone
 * attached to the target.
 */
using System;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private void Awake()
    {
        this.kills = 0;
        this.ignore = null;
        // bulletType copies type at spawn, but both hit handlers below compare type, not
        // bulletType.
        this.bulletType = this.type;
        // Only the exact string "Air" takes this branch. Every other value, including a misspelt
        // one, gets the solid settings below.
        bool flag = this.bulletType == "Air";
        if (flag)
        {
            // Interpolation smooths the drawn position between physics steps, and continuous
            // detection keeps a fast body from skipping through thin colliders between steps.
            base.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            base.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            base.GetComponent<Rigidbody2D>().drag = 0f;
            base.GetComponent<Rigidbody2D>().gravityScale = 0f;
            Debug.Log("im bullet");
        }
        else
        {
            // With the trigger off, these bullets report hits through OnCollisionEnter2D, while an
            // Air bullet keeps whatever isTrigger value its prefab has.
            base.GetComponent<BoxCollider2D>().isTrigger = false;
            base.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            base.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            base.GetComponent<Rigidbody2D>().angularDrag = 0.001f;
            // A gravity scale of 0.4 makes these bullets drop at 40% of normal gravity.
            base.GetComponent<Rigidbody2D>().gravityScale = 0.4f;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("im bullet killed " + collision.gameObject.name);
        // kills is set to 0 in Awake and never raised, so the else branch below handles every
        // type.
        bool flag5 = this.kills > 2;
        if (flag5)
        {
            bool flag6 = this.type == "Exploding";
            if (flag6)
            {
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag7 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag7)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                bool flag8 = component != null;
                if (flag8)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                }
            }
        }
        else
        {
            bool flag9 = this.type == "Exploding";
            if (flag9)
            {
                // Destroy only takes effect at the end of the frame, so the damage and spawning
                // below still run and use this bullet's position.
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag10 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag10)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                bool flag11 = component != null;
                if (flag11)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                }
                // This collects every collider on enemyLayer within 10 world units of the bullet.
                // If the directly hit object is on that layer, it takes damage twice, once above
                // and once here, and an enemy with two colliders in range is hit once per
                // collider.
                Collider2D[] array = Physics2D.OverlapCircleAll(base.transform.position, 10f, this.enemyLayer);
                foreach (Collider2D collider2D in array)
                {
                    collider2D.GetComponent<HealthBarsystem>().damage(this.damage);
                }
            }
            // These type checks are separate ifs, but type holds a single string, so at most one
            // branch runs. A value that matches none leaves the bullet alive and deals no damage.
            bool flag12 = this.type == "Incendiary";
            if (flag12)
            {
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag13 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag13)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                // The clone spawns on every Incendiary hit, even without a HealthBarsystem, and is
                // parented to the hit transform so it moves with the target. Nothing here destroys
                // it on a timer.
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.clone, base.transform.position, Quaternion.identity);
                gameObject.transform.parent = collision.transform;
                bool flag14 = component != null;
                if (flag14)
                {
                    GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                    gameObject2.transform.parent = collision.transform;
                    // Like the clone, this effect follows the target, but it is removed after 12
                    // seconds.
                    UnityEngine.Object.Destroy(gameObject2, 12f);
                }
            }
            bool flag15 = this.type == "Piercing";
            if (flag15)
            {
                // On a collision, Piercing behaves exactly like Normal. Its AlphaArms exception
                // exists only in the trigger handler.
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag17 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag17)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                bool flag18 = component != null;
                if (flag18)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                }
            }
            bool flag19 = this.type == "Normal";
            if (flag19)
            {
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag20 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag20)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                bool flag21 = component != null;
                if (flag21)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                }
            }
        }
    }

    /// <summary>
    /// Runs the same per-type handling as OnCollisionEnter2D when either this collider or the other
    /// one is a trigger. The only difference is the Piercing case.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("im bullet killed " + collision.gameObject.name);
        bool flag5 = this.kills > 2;
        if (flag5)
        {
            bool flag6 = this.type == "Exploding";
            if (flag6)
            {
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag7 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag7)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                bool flag8 = component != null;
                if (flag8)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                }
            }
        }
        else
        {
            bool flag9 = this.type == "Exploding";
            if (flag9)
            {
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag10 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag10)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                bool flag11 = component != null;
                if (flag11)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                }
                Collider2D[] array = Physics2D.OverlapCircleAll(base.transform.position, 10f, this.enemyLayer);
                foreach (Collider2D collider2D in array)
                {
                    collider2D.GetComponent<HealthBarsystem>().damage(this.damage);
                }
            }
            bool flag12 = this.type == "Incendiary";
            if (flag12)
            {
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag13 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag13)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.clone, base.transform.position, Quaternion.identity);
                gameObject.transform.parent = collision.transform;
                bool flag14 = component != null;
                if (flag14)
                {
                    GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                    gameObject2.transform.parent = collision.transform;
                    UnityEngine.Object.Destroy(gameObject2, 12f);
                }
            }
            bool flag15 = this.type == "Piercing";
            if (flag15)
            {
                // A Piercing bullet that touches an object tagged AlphaArms is not destroyed and
                // deals no damage. It keeps moving, spinning at 150 degrees per second, and can
                // still trigger on whatever it meets next.
                if (collision.gameObject.tag == "AlphaArms")
                {
                    Debug.Log("ItHitsAlphaARms");
                    base.GetComponent<Rigidbody2D>().angularVelocity = 150f;
                }
                else
                {
                    UnityEngine.Object.Destroy(base.gameObject);
                    Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                    bool flag17 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                    if (flag17)
                    {
                        collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                    }
                    bool flag18 = component != null;
                    if (flag18)
                    {
                        UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                    }
                }
            }
            bool flag19 = this.type == "Normal";
            if (flag19)
            {
                UnityEngine.Object.Destroy(base.gameObject);
                Collider2D component = collision.gameObject.GetComponent<Collider2D>();
                bool flag20 = collision.gameObject.GetComponent<HealthBarsystem>() != null;
                if (flag20)
                {
                    collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
                }
                bool flag21 = component != null;
                if (flag21)
                {
                    UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
                }
            }
        }
    }

    /// <summary>
    /// Atan2 gives the angle from obj to target in radians, and 57.29578 converts it to degrees.
    /// The +90 offset turns obj's negative y axis toward the target: a target straight above gives
    /// 90 + 90 = 180, which flips local up to point down.
    /// </summary>
    private void rotateTowards(Vector2 target, Transform obj)
    {
        Vector2 vector = target - (Vector2)obj.transform.position;
        float z = Mathf.Atan2(vector.y, vector.x) * 57.29578f + 90f;
        obj.transform.eulerAngles = new Vector3(0f, 0f, z);
    }

    /// <summary>
    /// Spawned at the bullet's position on a hit whenever the hit object has a Collider2D.
    /// Incendiary's copy is parented to the target and removed after 12 seconds.
    /// </summary>
    [SerializeField]
    private GameObject effect;

    public float damage;

    /// <summary>
    /// Only colliders on these layers receive the Exploding area damage.
    /// </summary>
    [SerializeField]
    private LayerMask enemyLayer;

    /// <summary>
    /// Chooses both the Awake physics setup and the hit behavior. The match is exact and
    /// case-sensitive.
    /// </summary>
    public string type;

    [HideInInspector]
    public string bulletType;

    /// <summary>
    /// Used only by Incendiary hits, where it is spawned and parented to the hit object.
    /// </summary>
    [SerializeField]
    private GameObject clone;

    public Collider2D ignore;

    public float bulletForce;

    private int kills;
}
