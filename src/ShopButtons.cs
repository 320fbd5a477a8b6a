/*
 * Holds three upgrade levels bought with PlayerMoney through UI buttons and prices each upgrade
 * from its own level. It pushes the levels into ShootGun damage, FirstPersonController speeds and
 * PlayerHealth's maximum. Start applies the configured levels once, so the scene begins in step
 * with them. exitShop closes the shop UI and hands control back to the first-person controller.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopButtons : MonoBehaviour
{
    [Header("Upgrade Levels")]
    public int damageLevel = 0;
    public int healthLevel = 0;
    public int speedLevel = 0;

    [Header("Base Costs")]
    public int minCost = 10;
    public int maxCost = 50;
    public int maxLevel = 100;

    [Header("UI Texts")]
    public TMP_Text damageLevelText;
    public TMP_Text damageCostText;

    public TMP_Text healthLevelText;
    public TMP_Text healthCostText;

    public TMP_Text speedLevelText;
    public TMP_Text speedCostText;

    public FirstPersonController fps;
    public PlayerMoney playerMoney;
    public ShootGun shootGun;
    public PlayerHealth playerHealth;

    public GameObject shopUI;
    void Start()
    {
        UpdateUI();
        ApplyEffects();
    }

    public void PurchaseDamage()
    {
        int cost = GetCost(damageLevel);
        if (playerMoney.currentMoney >= cost)
        {
            // Money is taken straight from currentMoney rather than through SpendMoney;
            // PlayerMoney redraws its label every frame, so the display still follows.
            playerMoney.currentMoney -= cost;
            damageLevel++;
            Debug.Log("Purchased Damage Upgrade! Level: " + damageLevel);
            UpdateUI();
            ApplyEffects();
        }
        else
        {
            Debug.Log("Not enough money for Damage Upgrade!");
        }
    }

    public void PurchaseHealth()
    {
        int cost = GetCost(healthLevel);
        if (playerMoney.currentMoney >= cost)
        {
            playerMoney.currentMoney -= cost;
            healthLevel++;
            Debug.Log("Purchased Health Upgrade! Level: " + healthLevel);
            UpdateUI();
            ApplyEffects();
        }
        else
        {
            Debug.Log("Not enough money for Health Upgrade!");
        }
    }

    public void PurchaseSpeed()
    {
        int cost = GetCost(speedLevel);
        if (playerMoney.currentMoney >= cost)
        {
            playerMoney.currentMoney -= cost;
            speedLevel++;
            Debug.Log("Purchased Speed Upgrade! Level: " + speedLevel);
            UpdateUI();
            ApplyEffects();
        }
        else
        {
            Debug.Log("Not enough money for Speed Upgrade!");
        }
    }

    int GetCost(int level)
    {
        // Cost rises linearly from minCost at level 0 to maxCost at maxLevel and stays there. With
        // the defaults, level 25 gives t = 0.25, and 10 + 0.25 × 40 = 20.
        float t = Mathf.Clamp01((float)level / maxLevel);
        return Mathf.RoundToInt(Mathf.Lerp(minCost, maxCost, t));
    }

    void UpdateUI()
    {
        if (damageLevelText != null) damageLevelText.text = damageLevel.ToString();
        if (damageCostText != null) damageCostText.text = GetCost(damageLevel) + "G";

        if (healthLevelText != null) healthLevelText.text = healthLevel.ToString();
        if (healthCostText != null) healthCostText.text = GetCost(healthLevel) + "G";

        if (speedLevelText != null) speedLevelText.text = speedLevel.ToString();
        if (speedCostText != null) speedCostText.text = GetCost(speedLevel) + "G";
    }

    void ApplyEffects()
    {

        if (shootGun != null)
        {
            // Level 3 gives 1.3; ShootGun applies it to each new projectile.
            shootGun.damageMultiplier = 1f + (damageLevel * 0.1f);
            Debug.Log("Damage Multiplier now: " + shootGun.damageMultiplier);
        }

        if (fps != null)
        {
            // Each level adds 0.05 to both speeds: level 10 gives 5.5 walk and 7.5 sprint,
            // overwriting whatever speeds the controller had.
            fps.walkSpeed = 5f + (speedLevel * 0.05f);
            fps.sprintSpeed = 7f + (speedLevel * 0.05f);
        }
        if (playerHealth != null)
        {
            playerHealth.maxHealth = 100f + (healthLevel * 5);
            playerHealth.currentHealth = Mathf.Clamp(playerHealth.currentHealth, 0f, playerHealth.maxHealth);
            // ResetPlayer sets health to the new maximum and clears the dead flag. So Start and
            // every purchase of any upgrade refill the player to full, for example to 115 at
            // health level 3.
            playerHealth.ResetPlayer();
            Debug.Log("Player Max Health now: " + playerHealth.maxHealth);
        }
    }

    public void exitShop()
    {
        fps.enabled = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        shopUI.SetActive(false);
    }


}
