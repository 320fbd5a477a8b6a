/*
 * Fires fruit projectiles from firePoint and spends one unit of the selected fruit from Storage,
 * through PlayerInventory, for each shot. Update picks the firing rule for the selected fruit:
 * grape and carrot fire while the left button is held, and tomato, apple and pumpkin fire once per
 * click. Banana can be charged with the right button before a left click. Each shot scales the
 * projectile's damage by damageMultiplier, which ShopButtons raises, and sets nextFireTime from a
 * per-fruit delay.
 */
using UnityEngine;

public class ShootGun : MonoBehaviour
{
    public Transform firePoint;
    /// <summary>
    /// Earliest Time.time at which another shot may fire; each successful shot moves it forward by
    /// the current fruit's delay.
    /// </summary>
    private float nextFireTime = 0f;
    public float damageMultiplier = 1f;

    /// <summary>
    /// Seconds of holding needed for a full charge; the projectile receives the charge as a
    /// fraction of this.
    /// </summary>
    private float maxBananaCharge = 3f;
    private bool isChargingBanana = false;
    private float bananaCharge = 0f;

    public PlayerInventory playerInventory;
    public GameObject[] fruitPrefabs;
    private int currentFruitIndex = 0;

    public GameObject tomatoUI;
    public GameObject appleUI;
    public GameObject grapeUI;
    public GameObject bananaUI;
    public GameObject carrotUI;
    public GameObject pumpkinUI;

    private FruitType[] fruitTypes = { FruitType.Tomato, FruitType.Apple, FruitType.Grape, FruitType.Banana, FruitType.Carrot, FruitType.Pumpkin };
    /// <summary>
    /// Seconds between shots, at the same index as fruitTypes: grape can fire every 0.1 s while
    /// held, and pumpkin every 0.8 s.
    /// </summary>
    private float[] fruitFireRates = { 0.5f, 0.5f, 0.1f, 0.5f, 0.3f, 0.8f };

    [Header("Gun Sounds")]
    public AudioSource gunAudioSource;
    public AudioClip shootSound;


    void Start()
    {
        UpdateSelectionUI();
    }

    void Update()
    {
        FruitType currentFruit = fruitTypes[currentFruitIndex];

        if (fruitTypes[currentFruitIndex] == FruitType.Banana)
        {
            // Start charging
            if (Input.GetMouseButtonDown(1))
            {
                isChargingBanana = true;
                bananaCharge = 0f;
                Debug.Log("Start charging banana...");
            }
            else
            {
                // After release, a left click takes the uncharged branch below, so time charged
                // before the release is not used.
                if (Input.GetMouseButtonUp(1))
                {
                    isChargingBanana = false;
                    Debug.Log("Stopped charging banana.");
                }
            }

            if (isChargingBanana)
            {
                bananaCharge += Time.deltaTime;
                // Clamped, so holding past 3 seconds still gives a fraction of 1.
                bananaCharge = Mathf.Clamp(bananaCharge, 0f, maxBananaCharge);

                if (Input.GetMouseButtonDown(0) && Time.time >= nextFireTime)
                {
                    ShootBanana(); // Fire immediately when clicking while charging
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0) && Time.time >= nextFireTime)
                {
                    // An uncharged shot passes 1 / 3 to the projectile as its charge fraction.
                    bananaCharge = 1f; // Default no charge
                    ShootBanana();
                }
            }
        }
        else
        {
            // For grape and carrot, hold to shoot
            if (((currentFruit == FruitType.Grape && Input.GetMouseButton(0) && Time.time >= nextFireTime) ||
                (currentFruit == FruitType.Carrot && Input.GetMouseButton(0) && Time.time >= nextFireTime + 0.02f)) ||
                (currentFruit == FruitType.Tomato && Input.GetMouseButtonDown(0) && Time.time >= nextFireTime) ||
                (currentFruit == FruitType.Apple && Input.GetMouseButtonDown(0) && Time.time >= nextFireTime) ||
                (currentFruit == FruitType.Pumpkin && Input.GetMouseButtonDown(0) && Time.time >= nextFireTime))
            {
                // Carrot's condition adds 0.02 s to its 0.3 s delay, so held fire repeats about
                // every 0.32 s. GetMouseButton passes on every frame the button is held, while
                // GetMouseButtonDown passes only on the frame of the press.
                Shoot();
            }
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Adding Length before the modulo keeps the index non-negative: from 0 it gives (0 - 1
            // + 6) % 6 = 5.
            currentFruitIndex = (currentFruitIndex - 1 + fruitTypes.Length) % fruitTypes.Length;
            Debug.Log("Selected fruit: " + fruitTypes[currentFruitIndex]);
            UpdateSelectionUI();
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            currentFruitIndex = (currentFruitIndex + 1) % fruitTypes.Length;
            Debug.Log("Selected fruit: " + fruitTypes[currentFruitIndex]);
            UpdateSelectionUI();
        }
    }


    void Shoot()
    {
        FruitType currentFruit = fruitTypes[currentFruitIndex];

        // FruitType names such as "Tomato" are capitalised; Storage lowercases them before
        // matching.
        if (playerInventory.HasAmmo(currentFruit.ToString()))
        {
            GameObject prefab = fruitPrefabs[currentFruitIndex];
            if (prefab == null)
            {
                Debug.LogWarning("No prefab assigned for " + currentFruit);
                return;
            }

            GameObject projectile = Instantiate(prefab, firePoint.position, firePoint.rotation);
            // Only this spawned copy is scaled, so the prefab keeps its base damage and a
            // multiplier change affects only later shots.
            FruitProjectile projectileScript = projectile.GetComponent<FruitProjectile>();
            if (projectileScript != null)
            {
                projectileScript.damage *= damageMultiplier;  // <---- multiply here
            }
           
            if (gunAudioSource != null && shootSound != null)
                gunAudioSource.PlayOneShot(shootSound);


            playerInventory.ConsumeAmmo(currentFruit.ToString());
            nextFireTime = Time.time + fruitFireRates[currentFruitIndex];
        }
        else
        {
            Debug.Log("No more " + currentFruit.ToString() + " to shoot!");
        }
    }

    void ShootBanana()
    {
        FruitType currentFruit = FruitType.Banana;

        if (playerInventory.HasAmmo(currentFruit.ToString()))
        {
            // currentFruitIndex is the banana's index here, because ShootBanana is called only
            // while banana is selected.
            GameObject prefab = fruitPrefabs[currentFruitIndex];
            if (prefab == null)
            {
                Debug.LogWarning("No prefab assigned for Banana");
                return;
            }

            GameObject projectile = Instantiate(prefab, firePoint.position, firePoint.rotation);
            FruitProjectile projectileScript = projectile.GetComponent<FruitProjectile>();

            if (projectileScript != null)
            {
                projectileScript.SetBananaCharge(bananaCharge / maxBananaCharge);
                projectileScript.damage *= damageMultiplier;
            }
            
            if (gunAudioSource != null && shootSound != null)
                gunAudioSource.PlayOneShot(shootSound);
            
             
            playerInventory.ConsumeAmmo(currentFruit.ToString());
            nextFireTime = Time.time + fruitFireRates[currentFruitIndex];
            float chargeAmount = bananaCharge / maxBananaCharge;
            isChargingBanana = false;
            bananaCharge = 0f;

            Debug.Log("Shot charged banana! Charge amount: " + chargeAmount);
        }
        else
        {
            Debug.Log("No more Bananas to shoot!");
        }
    }

    void UpdateSelectionUI()
    {
        // All six UI objects must be assigned; only the one at the current index is shown.
        tomatoUI.SetActive(currentFruitIndex == 0);
        appleUI.SetActive(currentFruitIndex == 1);
        grapeUI.SetActive(currentFruitIndex == 2);
        bananaUI.SetActive(currentFruitIndex == 3);
        carrotUI.SetActive(currentFruitIndex == 4);
        pumpkinUI.SetActive(currentFruitIndex == 5);
    }

    public enum FruitType
    {
        Tomato,
        Apple,
        Grape,
        Banana,
        Carrot,
        Pumpkin
    }

}
