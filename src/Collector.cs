/*
 * Stores a player GameObject plus float health and integer ammo amounts set in the Inspector.
 */
using UnityEngine;

public class Collector : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private float healthIncrease;
    [SerializeField] private int ammoIncrease;
    
    private void OnTriggerEnter2D(Collider2D other)
    {
    }
}
