/*
 * Tracks the active hotbar tool chosen with keys 1 to 3 and holds the seed count and its label.
 * For the gun, it passes ammo checks and ammo use through to Storage.
 */
using UnityEngine;
using TMPro;

public class PlayerInventory : MonoBehaviour
{
    public enum ToolType
    {
        Gun,
        WateringCan,
        Seeds
    }

    public Storage storage;
    public GameObject[] hotbarSlots;
    public GameObject[] hotbarItems;

    [Header("Seed Settings")]
    public int seedCount = 10;
    public TMP_Text seedCountText;
    public int inventoryIndex;

    public ToolType currentTool = ToolType.Gun;

    void Start()
    {
        UpdateSeedUI();
    }

    void Update()
    {
        HandleInput();
    }

    /// <summary>
    /// Both arrays need at least three entries. Only the slot and item at slotIndex are shown, and
    /// an index outside 0 to 2 hides all three.
    /// </summary>
    public void switchSlot(int slotIndex)
    {
        hotbarSlots[0].SetActive(slotIndex == 0);
        hotbarSlots[1].SetActive(slotIndex == 1);
        hotbarSlots[2].SetActive(slotIndex == 2);

        hotbarItems[0].SetActive(slotIndex == 0);
        hotbarItems[1].SetActive(slotIndex == 1);
        hotbarItems[2].SetActive(slotIndex == 2);

        inventoryIndex = slotIndex;
    }

    void HandleInput()
    {
        // The else-if chain handles one key per frame, with 1 taking priority if several keys are
        // pressed together.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            currentTool = ToolType.Gun;
            switchSlot(0);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            currentTool = ToolType.WateringCan;
            switchSlot(1);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            currentTool = ToolType.Seeds;
            switchSlot(2);
        }
    }

    // FOR GUN
    public bool HasAmmo(string fruitType)
    {
        return storage.HasFruit(fruitType);
    }

    public void ConsumeAmmo(string fruitType)
    {
        // Checking Storage first means a call with no stock changes nothing.
        if (HasAmmo(fruitType))
        {
            storage.ConsumeFruit(fruitType);
        }
    }

    // FOR SEEDS
    public bool HasSeeds()
    {
        return seedCount > 0;
    }

    public void ConsumeSeed()
    {
        // The HasSeeds guard keeps seedCount from going below zero through this method.
        if (HasSeeds())
        {
            seedCount--;
            UpdateSeedUI();
        }
    }

    public void AddSeeds(int amount)
    {
        seedCount += amount;
        UpdateSeedUI();
    }

    private void UpdateSeedUI()
    {
        if (seedCountText != null)
        {
            // Called from Start and after every seed change, so the label follows seedCount.
            seedCountText.text = "Seeds: " + seedCount;
        }
    }
}
