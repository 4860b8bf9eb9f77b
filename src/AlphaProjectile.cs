/*
 * A projectile that destroys itself after five seconds if it hits nothing. On any collision it
 * spawns a one-second effect, using the player-specific effect when the other object is tagged
 * Player, and then destroys itself.
 */
using UnityEngine;


public class AlphaProjectile : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private GameObject playerHitVFX;
    [SerializeField] private GameObject hitVFX;
    public bool teleport = false;
    public float damage;
    void Start()
    {
        Destroy(gameObject, 5f);
    }

    //Detect Collision
    private void OnCollisionEnter2D(Collision2D other){ 
        if (other.gameObject.CompareTag("Player")){
            //Hit VFX is different for the player
            GameObject vfx = Instantiate(playerHitVFX, transform.position, Quaternion.identity);
            Destroy(vfx, 1f);
        }
        else{
            GameObject vfx = Instantiate(hitVFX, transform.position, Quaternion.identity);
            Destroy(vfx, 1f);
        }
        Destroy(gameObject);
    }
}
