/*
 * Decides what a rope piece does on collision from the other object's tag. Enemy-tagged objects
 * take damage and get an impact effect. Player and objects tagged Piercing, Incendiary or
 * Exploding are made to pass through it, and Walls spawn an effect stretched by the wall's x
 * scale.
 */
using System;
using UnityEngine;

public class WebRope : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
		Debug.Log("im rope killed " + collision.gameObject.name);
		// Tags that match no branch get no reaction and collide normally. An Enemy-tagged object
		// must carry a HealthBarsystem, because the damage call here is made without checking for
		// one.
		if (collision.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("im trigger rope");
            collision.gameObject.GetComponent<HealthBarsystem>().damage(this.damage);
            Collider2D component = collision.gameObject.GetComponent<Collider2D>();
            UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity);
        }
        else if (collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Piercing") || collision.gameObject.CompareTag("Incendiary") || collision.gameObject.CompareTag("Exploding"))
        {
			Debug.Log("im rope it player");
			// From here on, physics ignores contacts between this rope collider and that
			// particular collider, so the same body passes through instead of colliding again.
			Physics2D.IgnoreCollision(base.GetComponent<Collider2D>(), collision.collider, true);
			Debug.Log("something is wrong");
        }
        else if (collision.gameObject.CompareTag("Walls"))
        {
			Debug.Log("imm rope it wall");
			// Only this spawn of the effect is scaled; a wall with x scale 2 gives a scale of
			// (20, 10, 10).
            UnityEngine.Object.Instantiate<GameObject>(this.effect, base.transform.position, Quaternion.identity).transform.localScale = new Vector3(collision.gameObject.transform.localScale.x * 10f, 10f, 10f);
        }
    }

    [SerializeField]
    private GameObject effect;

    public float damage;
}
