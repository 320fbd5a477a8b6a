/*
 * Runs one planting plot through its life cycle. A click with seeds plants it and shows the first
 * growth stage, and a click waters it. While watered, the crop advances one stage every
 * growthTimePerStage seconds until the last stage shows. Pressing F then adds cropYield copies of
 * the crop's name to Storage and resets the plot. Input is read only while the player is inside
 * the trigger, which OnTriggerEnter and OnTriggerExit track.
 */
using UnityEngine;

public class Crop : MonoBehaviour
{
    public enum CropType { Tomato, Pumpkin, Carrot, Grape, Apple, Banana }

    public CropType cropType;

    [Header("Growth Settings")]
    public GameObject[] growthStages; // Assign child GameObjects in the Inspector
    public float growthTimePerStage = 5f; // Time in seconds per growth stage
    public float growthTimer = 0f;
    private int currentStage = -1; // -1 means not planted
    public int cropYield = 1; // Number of fruits/items obtained when collected

    [Header("References")]
    public Storage storage; // Reference to the storage script
    public PlayerInventory playerInventory; // Reference to player inventory

    private bool playerInRange = false;
    private bool isPlanted = false;
    private bool isFullyGrown = false;
    private bool isWatered = false;

    void Start()
    {
        ResetCrop();
    }

    void Update()
    {
        // Player plants the crop
        if (playerInRange && !isPlanted && (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)))
        {
            if (playerInventory.HasSeeds() && playerInventory.inventoryIndex == 2)
            {
                playerInventory.ConsumeSeed();
                PlantCrop();
                return; // The planting click does not water too; watering takes its own click.
            }
            else
            {
                Debug.Log("No seeds to plant!");
            }
        }

        // Player collects the crop
        if (playerInRange && isFullyGrown && Input.GetKeyDown(KeyCode.F))
        {
            CollectCrop();
        }

        // Watering the crop
        if (playerInRange && isPlanted && !isFullyGrown && Input.GetMouseButtonDown(0))
        {
            Watered();
        }

        // Grow the crop over time if watered and not fully grown
        if (isPlanted && !isFullyGrown && isWatered)
        {
            growthTimer += Time.deltaTime;
            if (growthTimer >= growthTimePerStage)
            {
                AdvanceGrowthStage();
                growthTimer = 0f;
            }
        }
    }

    void PlantCrop()
    {
        isPlanted = true;
        isWatered = false;
        currentStage = -1;
        AdvanceGrowthStage();
        Debug.Log($"Planted: {cropType}");
    }

    void AdvanceGrowthStage()
    {
        currentStage++;
        for (int i = 0; i < growthStages.Length; i++)
        {
            growthStages[i].SetActive(i == currentStage);
        }

        // With only one growth stage, the crop is fully grown the moment it is planted.
        if (currentStage == growthStages.Length - 1)
        {
            isFullyGrown = true;
            Debug.Log("Crop fully grown!");
        }
    }

    public void Watered()
    {
        if (isPlanted && !isFullyGrown)
        {
            isWatered = true;
            Debug.Log("Crop watered!");
        }
    }

    public void CollectCrop()
    {
        if (isFullyGrown)
        {
            Debug.Log($"Collected: {cropType}");

            // Add collected crop to storage
            for (int i = 1; i <= cropYield; i++)
            {
                storage.AddFruit(cropType.ToString()); // Add each fruit individually
            }

            ResetCrop();
        }
    }

    private void ResetCrop()
    {
        isPlanted = false;
        isWatered = false;
        isFullyGrown = false;
        currentStage = -1;
        growthTimer = 0f;

        foreach (var stage in growthStages)
        {
            stage.SetActive(false); // Hide all growth stage models
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
        }
    }
}
