/*
 * Tracks the boss's hit points, keeps an optional text display current, and runs a one-time death
 * when health reaches zero. On death it shows the stars object, disables BossAI and the
 * NavMeshAgent, and flings a ragdoll in a random upward direction. The whole object is deactivated
 * ten seconds later. FruitProjectile calls TakeDamage, and BossAI calls RegenerateFullHealth while
 * idle.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;

public class BossHealth : MonoBehaviour
{
    public float health = 500f;
    public float maxHealth = 500f;
    private Animator animator;
    private NavMeshAgent navMeshAgent;
    private BossAI bossAI;
    private ZombieRagdollActivator ragdollActivator; // For ragdoll activation and launching

    public GameObject stars; // Stars UI to show when boss is dead
    public TMP_Text healthText; // Optional debugging display

    /// <summary>
    /// Set once in Die; after that, TakeDamage, RegenerateFullHealth and Die all return at once.
    /// </summary>
    private bool isDead = false;

    void Start()
    {
        animator = GetComponent<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        bossAI = GetComponent<BossAI>();
        ragdollActivator = GetComponent<ZombieRagdollActivator>();

        stars.SetActive(false);
        UpdateHealthText();
    }

    public void TakeDamage(float damage)
    {
        if (isDead) return;

        // Health is not clamped: a 30-point hit at 10 leaves -20, which still triggers Die.
        health -= damage;
        Debug.Log("Boss took damage! Remaining health: " + health);
        UpdateHealthText();

        if (health <= 0)
        {
            Die();
        }
    }

    // ------------------------
    // Regenerate to full health
    // ------------------------
    public void RegenerateFullHealth()
    {
        if (isDead) return;

        health = maxHealth;
        Debug.Log("Boss fully regenerated health!");
        UpdateHealthText();
    }

    private void Die()
    {
        if (isDead) return;
        isDead = true;

        Debug.Log("Boss is dead!");

        // Enable the stars (win UI)
        stars.SetActive(true);

        // Disable Boss AI
        if (bossAI != null) bossAI.enabled = false;

        // Stop NavMesh movement
        if (navMeshAgent != null)
        {
            navMeshAgent.isStopped = true;
            // The agent is stopped and then disabled, so it no longer moves the body that the
            // ragdoll now controls.
            navMeshAgent.enabled = false;
        }

        // Activate ragdoll and launch it
        if (ragdollActivator != null)
        {
            ragdollActivator.ActivateRagdoll();

            // Random launch direction upwards + sideways
            Vector3 randomDirection = Random.onUnitSphere;
            // A non-negative y keeps the launch in the upper hemisphere, so the body is never
            // driven down into the ground.
            randomDirection.y = Mathf.Abs(randomDirection.y); // Always up bias
            float force = Random.Range(10f, 20f);

            ragdollActivator.LaunchRagdoll(randomDirection * force);
        }

        // Optionally hide the health display
        if (healthText != null)
            healthText.gameObject.SetActive(false);

        // Disable boss after 10s for cleanup (optional)
        Invoke(nameof(DisableBoss), 10f);
    }

    private void DisableBoss()
    {
        Debug.Log("Disabling Boss GameObject.");
        gameObject.SetActive(false);
    }

    private void UpdateHealthText()
    {
        if (healthText != null)
            healthText.text = Mathf.Ceil(health).ToString();
    }
}
