using TMPro;
using UnityEngine;

public class PlayerMoney : MonoBehaviour
{
    /// <summary>
    /// Starting money.
    /// </summary>
    public int currentMoney = 10;
    public int moneyMultiplier = 1;
    public TMP_Text moneyText;

    void Update()
    {
        // Refreshed every frame because other scripts write currentMoney directly.
        UpdateMoneyUI();
    }

    void Start()
    {
        UpdateMoneyUI();
    }
    // Check if player has enough money
    public bool HasMoney(int amount)
    {
        return currentMoney >= amount;
    }

    // Spend money if player has enough
    public void SpendMoney(int amount)
    {
        if (HasMoney(amount))
        {
            currentMoney -= amount;
            UpdateMoneyUI();
        }
    }

    // Add money
    public void AddMoney(int amount)
    {
        // Earnings are scaled by the multiplier: adding 5 at multiplier 2 gives 10.
        currentMoney += amount * moneyMultiplier;
        UpdateMoneyUI();
    }
    // Update UI to show current money
    private void UpdateMoneyUI()
    {
        if (moneyText != null)
        {
            moneyText.text = currentMoney.ToString();
        }
    }

}
