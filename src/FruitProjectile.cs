/*
 * Sends a fruit forward at a set speed and damages a zombie or the boss it hits. It removes itself
 * after lifetime seconds if it hits neither. Pumpkins also explode on any collision, dealing half
 * damage to every zombie and boss within explosionRadius. SetBananaCharge scales speed and damage
 * from a 0 to 1 charge.
 */
using UnityEngine;

public class FruitProjectile : MonoBehaviour
{
    public enum FruitType { Tomato, Apple, Grape, Banana, Carrot, Pumpkin }
    public FruitType fruitType;
    public GameObject explosionFXPrefab;

    public float speed = 10f;
    public float damage = 10f;
    public float lifetime = 5f;
    public float explosionRadius = 5f; // Set this for the Pumpkin

    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.linearVelocity = transform.forward * speed;
        // A non-pumpkin fruit that hits anything not tagged Zombie or Boss stays in the world
        // until this timer removes it.
        Destroy(gameObject, lifetime);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Zombie"))
        {
            ZombieHealth zombieHealth = collision.gameObject.GetComponent<ZombieHealth>();
            if (zombieHealth != null)
            {
                zombieHealth.TakeDamage(damage);
                Destroy(gameObject);
            }
        }
        else if (collision.gameObject.CompareTag("Boss"))
        {
            BossHealth bossHealth = collision.gameObject.GetComponent<BossHealth>();
            if (bossHealth != null)
            {
                bossHealth.TakeDamage(damage);
                Destroy(gameObject);
            }
        }

        // Handle explosion only for pumpkins
        if (fruitType == FruitType.Pumpkin)
        {
            Explode();
        }
    }

    private void Explode()
    {
        Debug.Log("Pumpkin explodes!");

        // Spawn explosion FX
        if (explosionFXPrefab != null)
        {
            GameObject fx = Instantiate(explosionFXPrefab, transform.position, Quaternion.identity);
            Destroy(fx, 2f); // Destroy after 2 seconds
        }

        // Apply damage to nearby zombies and bosses
        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider nearby in colliders)
        {
            if (nearby.CompareTag("Zombie"))
            {
                ZombieHealth zombieHealth = nearby.GetComponent<ZombieHealth>();
                if (zombieHealth != null)
                {
                    zombieHealth.TakeDamage(damage / 2f); // Half damage in explosion
                }
            }
            else if (nearby.CompareTag("Boss"))
            {
                BossHealth bossHealth = nearby.GetComponent<BossHealth>();
                if (bossHealth != null)
                {
                    bossHealth.TakeDamage(damage / 2f); // Half damage in explosion
                }
            }
        }

        // Destroy the projectile
        Destroy(gameObject);
    }

    /// <summary>
    /// Mathf.Lerp clamps the charge to 0 to 1, so a charge of 0.5 turns speed 10 and damage 10 into
    /// 15 and 20. Start sets the velocity from speed, so the higher speed applies only if this runs
    /// before Start.
    /// </summary>
    public void SetBananaCharge(float normalizedCharge)
    {
        // Banana projectile faster & more damage when charged
        speed *= Mathf.Lerp(1f, 2f, normalizedCharge); // Up to 2x faster
        damage *= Mathf.Lerp(1f, 3f, normalizedCharge); // Up to 3x damage

        Debug.Log($"Banana projectile charged → Speed: {speed} Damage: {damage}");
    }
}
