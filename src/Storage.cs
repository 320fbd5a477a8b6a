/*
 * Holds a count for each of six fruits, shows each count on its label every frame, and lets other
 * scripts add, test and spend fruit by name. Names are matched after lowercasing, so "Banana" and
 * "banana" reach the same counter.
 */
using UnityEngine;
using TMPro;

public class Storage : MonoBehaviour
{
    [Header("Fruit Inventory")]
    public int tomatoCount = 0;
    public int pumpkinCount = 0;
    public int carrotCount = 0;
    public int bananaCount = 0;
    public int appleCount = 0;
    public int grapeCount = 0;

    public TMP_Text TomatoAmmo, pumpkinAmmo, carrotAmmo, bananaAmmo, appleAmmo, grapeAmmo;

    /// <summary>
    /// Labels are rewritten every frame, so direct edits to the public counts still show.
    /// </summary>
    void Update()
    {
        if (TomatoAmmo != null) TomatoAmmo.text = tomatoCount.ToString();
        if (pumpkinAmmo != null) pumpkinAmmo.text = pumpkinCount.ToString();
        if (carrotAmmo != null) carrotAmmo.text = carrotCount.ToString();
        if (bananaAmmo != null) bananaAmmo.text = bananaCount.ToString();
        if (appleAmmo != null) appleAmmo.text = appleCount.ToString();
        if (grapeAmmo != null) grapeAmmo.text = grapeCount.ToString();
    }

    public void AddFruit(string fruitType)
    {
        // Each call adds exactly one. An unrecognised name only logs a warning, and a null name
        // throws from ToLower.
        switch (fruitType.ToLower())
        {
            case "tomato":
                tomatoCount++;
                break;
            case "pumpkin":
                pumpkinCount++;
                break;
            case "carrot":
                carrotCount++;
                break;
            case "banana":
                bananaCount++;
                break;
            case "apple":
                appleCount++;
                break;
            case "grape":
                grapeCount++;
                break;
            default:
                Debug.LogWarning("Unknown fruit type: " + fruitType);
                break;
        }
    }

    public bool HasFruit(string fruitType)
    {
        switch (fruitType.ToLower())
        {
            case "tomato":
                return tomatoCount > 0;
            case "pumpkin":
                return pumpkinCount > 0;
            case "carrot":
                return carrotCount > 0;
            case "banana":
                return bananaCount > 0;
            case "apple":
                return appleCount > 0;
            case "grape":
                return grapeCount > 0;
        }
        // Unknown names fall through to false, so callers treat them as out of stock.
        return false;
    }

    public void ConsumeFruit(string fruitType)
    {
        // Spending only when HasFruit is true keeps the counts from going below zero through this
        // method; an out-of-stock or unknown fruit is ignored without a message.
        if (HasFruit(fruitType))
        {
            switch (fruitType.ToLower())
            {
                case "tomato":
                    tomatoCount--;
                    break;
                case "pumpkin":
                    pumpkinCount--;
                    break;
                case "carrot":
                    carrotCount--;
                    break;
                case "banana":
                    bananaCount--;
                    break;
                case "apple":
                    appleCount--;
                    break;
                case "grape":
                    grapeCount--;
                    break;
            }

            // Logged only after an actual decrement.
            Debug.Log("Storage: Used 1 " + fruitType);
        }

    }
}
