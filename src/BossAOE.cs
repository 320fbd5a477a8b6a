/*
 * Hurts a player standing inside its trigger and removes itself after duration seconds.
 */
using UnityEngine;

public class BossAOE : MonoBehaviour
{
    public float duration = 4f;         // Duration in seconds
    public float damagePerSecond = 10f; // DPS inside the AoE

    void Start()
    {
        // Destroy the AoE after the specified duration
        Destroy(gameObject, duration);
    }

    // Called when another collider STAYS inside the AoE trigger
    private void OnTriggerStay(Collider other)
    {
        // Check if the object is the player
        if (other.CompareTag("Player"))
        {
            PlayerHealth playerHealth = other.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                // Apply DPS every frame
                playerHealth.TakeDamage(damagePerSecond * Time.deltaTime);
            }
        }
    }
}
