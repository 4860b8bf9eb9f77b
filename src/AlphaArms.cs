/*
 * Reacts to objects entering its trigger. When the entering collider's root is tagged Player, it
 * drops to local y -4, sets the AlphaArmsTriggered animator flag and sends the AlphaBase toward
 * the player; reset undoes both 0.1 seconds later. Any entering object with a HealthBarsystem also
 * takes damage.
 */
using UnityEngine;

public class AlphaArms : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        // AlphaBase is looked up by tag on every entry, replacing the serialized reference, so an
        // object tagged AlphaBase must exist in the scene.
        this.alphaBase = GameObject.FindGameObjectWithTag("AlphaBase").GetComponent<AlphaBase>();
        bool flag = other.transform.root.gameObject.CompareTag("Player");
        if (flag)
        {
            base.transform.localPosition = new Vector3(base.transform.localPosition.x, -4f, base.transform.localPosition.z);
            base.gameObject.GetComponent<Animator>().SetBool("AlphaArmsTriggered", true);
            this.alphaBase.moveToPosition(this.alphaBase.player.transform.position);
            base.Invoke("reset", 0.1f);
        }
        bool flag2 = other.TryGetComponent<HealthBarsystem>(out var healthBar);
        if (flag2)
        {
            healthBar.damage(this.damage);
        }
    }

    private void reset()
    {
        base.transform.localPosition = new Vector3(base.transform.localPosition.x, 0f, base.transform.localPosition.z);
        base.gameObject.GetComponent<Animator>().SetBool("AlphaArmsTriggered", false);
    }

    [SerializeField]
    private int damage;

    private bool canDamage;

    [SerializeField]
    private AlphaBase alphaBase;
}
