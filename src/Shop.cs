/*
 * A trigger zone that, while the player is inside, shows a shop menu, frees the cursor and
 * disables the first-person controller. While inside, each press of B buys one seed for seedCost
 * money.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    public int seedCost = 1;
    public PlayerMoney playerMoney;
    public PlayerInventory playerInventory;
    public GameObject shopMenuUI;
    public FirstPersonController fps;
    /// <summary>
    /// Set only by the player's trigger enter and exit, so B is ignored anywhere else.
    /// </summary>
    bool playerInRange;
    void Start()
    {
        if (shopMenuUI != null)
            shopMenuUI.SetActive(false);
    }

    void Update()
    {
        if (playerInRange && Input.GetKeyDown(KeyCode.B))
            BuySeed();
    }

    void BuySeed()
    {
        // SpendMoney checks the balance again, so this guard only decides which message is logged.
        if (playerMoney.HasMoney(seedCost))
        {
            playerMoney.SpendMoney(seedCost);
            playerInventory.AddSeeds(1); // Add 1 seed
            Debug.Log("Bought 1 seed!");
        }
        else
        {
            Debug.Log("Not enough money to buy seed!");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Entering forces the seeds tool and hotbar slot, replacing whatever tool was held.
            playerInventory.currentTool = PlayerInventory.ToolType.Seeds;
            playerInventory.switchSlot(2);
            fps.enabled = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            playerInRange = true;
            if (shopMenuUI != null)
            {
                shopMenuUI.SetActive(true);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            fps.enabled = true;
            playerInRange = false;
            if (shopMenuUI != null)
            {
                shopMenuUI.SetActive(false);
            }
        }
    }
}
