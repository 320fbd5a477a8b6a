/*
 * Tracks the player's health, mirrors it to a slider as a fraction of maxHealth, and reports death
 * once to WinLoseManager. Each frame it also toggles pause on Escape and cycles a selected fruit
 * with Q and E. On F it eats that fruit from Storage to heal by the amount at the same index.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public float maxHealth = 100f;
    public float currentHealth;
    public Slider healthSlider;
    bool isDead = false;

    public WinLoseManager man;

    /// <summary>
    /// Indexes line up with fruitHealAmounts and follow the same order as ShootGun's list, so the
    /// shared Q and E keys move both selections together from index 0.
    /// </summary>
    private string[] fruitTypes = { "tomato", "apple", "grape", "banana", "carrot", "pumpkin" };
    private float[] fruitHealAmounts = { 10f, 15f, 12f, 20f, 8f, 25f };
    private int selectedFruitIndex = 0;

    public Storage storage;

    void Start()
    {
        currentHealth = maxHealth;
        UpdateHealthUI();
    }

    public void TakeDamage(float damage)
    {
        if (isDead) return; // already dead, ignore

        currentHealth -= damage;
        currentHealth = Mathf.Clamp(currentHealth, 0f, maxHealth);
        UpdateHealthUI();

        Debug.Log("Player took damage! Current health: " + currentHealth);

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Any time scale other than 1, not just 0, is set back to 1.
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        // Catches health that other scripts set to zero without calling TakeDamage; isDead keeps
        // Die from running twice.
        if (currentHealth <= 0f && !isDead)
        {
            Die();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            CycleFruit(-1);
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            CycleFruit(1);
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            EatFruit();
        }

    }

    void UpdateHealthUI()
    {
        if (healthSlider != null)
        {
            // Written as a fraction, so 50 of 120 health gives about 0.42.
            healthSlider.value = currentHealth / maxHealth;
        }
    }

    void Die()
    {
        isDead = true;
        Debug.Log("Player is dead!");
        // Reached only while isDead was false, so the loss is reported once until ResetPlayer
        // clears the flag.
        man.PlayerLoses();
    }

    // For resetting player
    public void ResetPlayer()
    {
        currentHealth = maxHealth;
        isDead = false; // revive the player
        UpdateHealthUI();
    }

    private void CycleFruit(int direction)
    {
        selectedFruitIndex += direction;

        // Wraps both ways: Q at index 0 selects pumpkin, and E at index 5 returns to tomato.
        if (selectedFruitIndex < 0)
        {
            selectedFruitIndex = fruitTypes.Length - 1;
        }
        else if (selectedFruitIndex >= fruitTypes.Length)
        {
            selectedFruitIndex = 0;
        }

        string fruit = fruitTypes[selectedFruitIndex];
        bool hasFruit = storage != null && storage.HasFruit(fruit);

        Debug.Log("Selected fruit: " + fruit + " (Available: " + (hasFruit ? "Yes" : "No") + ")");
    }

    private void EatFruit()
    {
        // Eating is refused only when health exactly equals the maximum, so no fruit is spent at
        // full health.
        if(maxHealth == currentHealth)
        {
            Debug.Log("Already at full health! Cannot eat fruit.");
            return;
        }
        if (storage == null)
        {
            Debug.LogWarning("No Storage assigned to PlayerHealth!");
            return;
        }

        string fruit = fruitTypes[selectedFruitIndex];

        if (storage.HasFruit(fruit))
        {
            // The heal is clamped to maxHealth: at 90 of 100, a pumpkin's 25 leaves health at 100
            // and still uses one pumpkin.
            currentHealth += fruitHealAmounts[selectedFruitIndex];
            currentHealth = Mathf.Clamp(currentHealth, 0f, maxHealth);
            storage.ConsumeFruit(fruit);

            Debug.Log("Ate " + fruit + " → + " + fruitHealAmounts[selectedFruitIndex] + " HP.");

            UpdateHealthUI();
        }
        else
        {
            Debug.Log("No " + fruit + " left to eat.");
        }
    }
}
