/*
 * Drives a boss through three states every frame: idle at its outpost, chasing and attacking the
 * player, and walking back. Fresh distances to the player and to the outpost decide every
 * transition. The NavMeshAgent moves the body while Animator flags and triggers mirror each move.
 * Melee hits call PlayerHealth.TakeDamage directly, and the magic attack spawns an AoE prefab
 * under the player. The isAttacking flag, cleared later by an Invoke of FinishAttack, blocks new
 * attacks until the attack window ends, and once the player's health reaches zero the component
 * disables itself.
 */
using UnityEngine;
using UnityEngine.AI;

public class BossAI : MonoBehaviour
{
    public enum BossState { Idle, AttackPlayer, ReturnToOutpost }

    public BossState currentState;

    public Transform outpostPosition;
    public Transform playerTransform;

    public float playerDetectionRange = 15f;
    public float attackRange = 2f;
    public float outpostReturnThreshold = 20f;   // Max distance from outpost before returning
    public float attackCooldown = 1f;
    public float magicAttackCooldown = 5f;
    public float normalAttackDamage = 20f;

    /// <summary>
    /// Seconds counted toward the next melee hit; it only grows while the player is within
    /// attackRange and no attack is running.
    /// </summary>
    private float attackTimer;
    /// <summary>
    /// Seconds counted toward the next magic attack; it only grows while chasing out of melee
    /// range, so with the default 5 the boss must chase for 5 s in total before casting.
    /// </summary>
    private float magicTimer;

    public GameObject aoePrefab; // AoE spawned by the magic attack

    private NavMeshAgent agent;
    private Animator animator;
    private BossHealth bossHealth;
    /// <summary>
    /// True from the start of an attack until FinishAttack runs; while set, the AttackPlayer state
    /// neither moves the boss nor advances either timer.
    /// </summary>
    private bool isAttacking;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        bossHealth = GetComponent<BossHealth>();

        agent.SetDestination(outpostPosition.position);
        animator.SetBool("IsWalking", false);
    }

    void Update()
    {
        // Stop everything once the player is dead
        PlayerHealth playerHealth = playerTransform.GetComponent<PlayerHealth>();
        if (playerHealth != null && playerHealth.currentHealth <= 0f)
        {
            agent.ResetPath();
            animator.SetBool("IsWalking", false);
            // Disabling the component stops Update for good, so the boss stays still even if the
            // player's health changes later.
            enabled = false;
            return;
        }

        float distanceToPlayer = Vector3.Distance(transform.position, playerTransform.position);
        float distanceToOutpost = Vector3.Distance(transform.position, outpostPosition.position);

        switch (currentState)
        {
            case BossState.Idle:
                animator.SetBool("IsWalking", false);

                // Heal back to full while resting at the outpost
                if (bossHealth != null && bossHealth.health < bossHealth.maxHealth)
                {
                    // This runs on every Idle frame, so any damage taken while idle is undone on
                    // the next frame.
                    bossHealth.RegenerateFullHealth();
                }

                // Both checks matter: if the boss were already past outpostReturnThreshold,
                // AttackPlayer would send it straight back to ReturnToOutpost on the next frame.
                if (distanceToPlayer < playerDetectionRange && distanceToOutpost <= outpostReturnThreshold)
                {
                    currentState = BossState.AttackPlayer;
                    Debug.Log("Boss switching to ATTACK mode!");
                    isAttacking = false;
                    // Clearing the timers means the first melee hit comes attackCooldown seconds
                    // after reaching the player, and the first cast comes after
                    // magicAttackCooldown seconds of chasing.
                    magicTimer = 0f;
                    attackTimer = 0f;
                }
                break;

            case BossState.AttackPlayer:
                // Player escaped or boss strayed too far: go back
                if (distanceToPlayer > playerDetectionRange || distanceToOutpost > outpostReturnThreshold)
                {
                    currentState = BossState.ReturnToOutpost;
                    agent.SetDestination(outpostPosition.position);
                    animator.SetBool("IsWalking", true);
                    ResetTimers();
                    isAttacking = false;
                    Debug.Log("Boss returning to outpost.");
                    // Returning skips the attack logic for this frame; the walk home continues in
                    // the ReturnToOutpost case from the next frame on.
                    return;
                }

                if (!isAttacking)
                {
                    if (distanceToPlayer > attackRange)
                    {
                        // Chase the player and charge the magic attack
                        agent.SetDestination(playerTransform.position);
                        animator.SetBool("IsWalking", true);

                        magicTimer += Time.deltaTime;
                        if (magicTimer >= magicAttackCooldown)
                        {
                            isAttacking = true;
                            // Clearing the path makes the boss stand still for the cast; chasing
                            // resumes once FinishAttack clears isAttacking one second later.
                            agent.ResetPath();
                            animator.SetBool("IsWalking", false);
                            animator.SetTrigger("magicAttack");
                            Debug.Log("Boss performs MAGIC ATTACK!");

                            if (aoePrefab != null && playerTransform != null)
                            {
                                // The spawn point is the player's position at cast time, one unit
                                // lower, so a player who moves away afterwards leaves the area.
                                Vector3 spawnPosition = new Vector3(playerTransform.position.x, playerTransform.position.y - 1f, playerTransform.position.z);
                                Instantiate(aoePrefab, spawnPosition, Quaternion.identity);
                            }

                            magicTimer = 0f;
                            Invoke(nameof(FinishAttack), 1f);
                        }
                    }
                    else
                    {
                        // In melee range
                        agent.ResetPath();
                        animator.SetBool("IsWalking", false);

                        attackTimer += Time.deltaTime;
                        // Damage lands in the same frame as the trigger, not at a point in the
                        // animation. With attackCooldown 1 and the 0.8 s lock, hits come about
                        // every 1.8 s while the player stays in range.
                        if (attackTimer >= attackCooldown)
                        {
                            isAttacking = true;
                            animator.SetTrigger("normalAttack");
                            Debug.Log("Boss performs NORMAL attack!");

                            if (playerHealth != null)
                            {
                                playerHealth.TakeDamage(normalAttackDamage);
                            }

                            attackTimer = 0f;
                            Invoke(nameof(FinishAttack), 0.8f);
                        }
                    }
                }
                break;

            case BossState.ReturnToOutpost:
                agent.SetDestination(outpostPosition.position);
                animator.SetBool("IsWalking", true);

                // Arrival means coming within one unit of the outpost rather than reaching its
                // exact point.
                if (distanceToOutpost <= 1f)
                {
                    currentState = BossState.Idle;
                    agent.ResetPath();
                    animator.SetBool("IsWalking", false);
                    ResetTimers();
                    isAttacking = false;
                    Debug.Log("Boss returned to outpost.");
                }
                break;
        }
    }

    /// <summary>
    /// Runs through Invoke 1 s after a magic attack or 0.8 s after a melee hit, and unlocks the
    /// next action.
    /// </summary>
    private void FinishAttack()
    {
        isAttacking = false;
    }

    /// <summary>
    /// Called on every change away from attacking, so a partly charged cooldown never carries into
    /// the next engagement.
    /// </summary>
    private void ResetTimers()
    {
        attackTimer = 0f;
        magicTimer = 0f;
    }
}
