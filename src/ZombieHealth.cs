/*
 * Tracks a zombie's hit points and runs a one-time death when health reaches zero: the ragdoll is
 * flung in a random upward direction, the player is paid moneyReward through PlayerMoney, and the
 * zombie is destroyed a few seconds later. FruitProjectile calls TakeDamage.
 */
using UnityEngine;

public class ZombieHealth : MonoBehaviour
{
    public float health = 50f;
    public int moneyReward = 5;
    public float removeDelay = 3f;
    public PlayerMoney playerMoney; // Paid when the zombie dies

    private bool isDead = false;

    public void TakeDamage(float damage)
    {
        if (isDead) return;

        health -= damage;
        Debug.Log("Zombie took damage! Remaining health: " + health);

        if (health <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        isDead = true;
        Debug.Log("Zombie is dead!");

        ZombieRagdollActivator ragdollActivator = GetComponent<ZombieRagdollActivator>();
        if (ragdollActivator != null)
        {
            ragdollActivator.ActivateRagdoll();

            Vector3 randomDirection = Random.onUnitSphere;
            randomDirection.y = Mathf.Abs(randomDirection.y); // Always up bias
            ragdollActivator.LaunchRagdoll(randomDirection * Random.Range(10f, 20f));
        }

        if (playerMoney != null)
        {
            playerMoney.AddMoney(moneyReward);
        }

        Destroy(gameObject, removeDelay);
    }
}
