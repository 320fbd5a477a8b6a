/*
 * The start: plays the Unity engine's host part. It builds the Menu and Game scenes in code, runs
 * frames of 1/50 s and feeds the player's keys from standard input, one command a line (README).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float FrameLength = 1f / 50f;
    static bool quit;

    static Program() => Application.quitting += () => quit = true;

    public static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        quit = false;
        Time.timeScale = 1f;
        SceneManager.Register("Menu", BuildMenu);
        SceneManager.Register("Game", BuildGame);
        SceneManager.LoadScene("Menu");
        Play(input);
    }

    public static void Play(TextReader input)
    {
        for (string line; !quit && (line = input.ReadLine()) != null;)
        {
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = string.Join(" ", words.Skip(1));
            bool hold = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            KeyCode[] keys = Keys(hold ? words[..^1] : words);
            if (words[0] == "wait") Frames(Seconds(rest), new KeyCode[0]);
            else if (words[0] == "click") Click(rest);
            else if (words[0] == "show") Show();
            else if (keys == null) Console.WriteLine("Unknown command: " + line);
            // A held key that the next line names again stays held: the next frame sees no new press.
            else if (hold) Frames(Seconds(words[^1]), keys);
            else
            {
                Frames(1, keys);
                Frames(1, new KeyCode[0]);
            }
        }
    }

    /// <summary>Key names, or digits for the Alpha keys; null if a word is neither.</summary>
    static KeyCode[] Keys(string[] words)
    {
        List<KeyCode> keys = new List<KeyCode>();
        foreach (string word in words)
        {
            if (!Enum.TryParse(word.Length == 1 && char.IsDigit(word[0]) ? "Alpha" + word : word, out KeyCode key)) return null;
            keys.Add(key);
        }
        return keys.ToArray();
    }

    static int Seconds(string seconds) => (int)MathF.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / FrameLength);

    static void Frames(int count, KeyCode[] keys)
    {
        for (int i = 0; i < count && !quit; i++)
        {
            Input.SetKeys(keys);
            Engine.Step(FrameLength);
        }
    }

    static void Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) Console.WriteLine("No button " + name + " on screen");
        else button.onClick();
        Frames(1, new KeyCode[0]);
    }

    static void Show()
    {
        foreach (Transform ui in GameObject.Find("Canvas").transform) Show(ui, "");
        GameObject player = GameObject.Find("Player");
        if (player != null) Console.WriteLine("Player at " + player.transform.position);
    }

    static void Show(Transform ui, string indent)
    {
        if (!ui.gameObject.activeSelf) return;
        TMP_Text text = ui.GetComponent<TMP_Text>();
        Slider slider = ui.GetComponent<Slider>();
        string name = ui.GetComponent<Button>() != null ? "[" + ui.gameObject.name + "]" : ui.gameObject.name;
        Console.WriteLine(indent + name + (text != null ? ": " + text.text
            : slider != null ? ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) : ""));
        foreach (Transform child in ui) Show(child, indent + "  ");
    }

    static GameObject Make(string name, Transform parent = null, float x = 0f, float z = 0f)
    {
        GameObject made = new GameObject(name);
        made.transform.position = new Vector3(x, 0f, z);
        made.transform.SetParent(parent);
        return made;
    }

    static TMP_Text Text(string name, GameObject parent) => Make(name, parent.transform).AddComponent<TMP_Text>();

    static void Button(string name, GameObject parent, Action onClick) => Make(name, parent.transform).AddComponent<Button>().onClick = onClick;

    static Collider Zone(GameObject zone, float radius)
    {
        Collider collider = zone.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = true;
        return collider;
    }

    static GameObject Screen(string name, GameObject canvas, MenuButtons menu)
    {
        GameObject screen = Make(name, canvas.transform);
        Button("Menu", screen, menu.MainMenu);
        screen.SetActive(false);
        return screen;
    }

    /// <summary>A collider, and a kinematic body with an animator that the ragdoll takes over.</summary>
    static void Body(GameObject body)
    {
        body.AddComponent<Collider>();
        body.AddComponent<Rigidbody>().isKinematic = true;
        body.AddComponent<Animator>();
        body.AddComponent<ZombieRagdollActivator>();
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void BuildMenu()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        GameObject canvas = Make("Canvas");
        MenuButtons menu = canvas.AddComponent<MenuButtons>();
        Button("Start", canvas, menu.StartGame);
        Button("Exit", canvas, menu.ExitGame);
    }

    static void BuildGame()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        GameObject canvas = Make("Canvas");
        MenuButtons menu = canvas.AddComponent<MenuButtons>();
        string[] fruits = { "Tomato", "Apple", "Grape", "Banana", "Carrot", "Pumpkin" };

        GameObject player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Collider>();
        FirstPersonController fps = player.AddComponent<FirstPersonController>();
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        PlayerInventory inventory = player.AddComponent<PlayerInventory>();
        PlayerMoney money = player.AddComponent<PlayerMoney>();
        ShootGun gun = player.AddComponent<ShootGun>();
        gun.firePoint = Make("Fire Point", player.transform, 0f, 1f).transform;
        gun.gunAudioSource = player.AddComponent<AudioSource>();
        gun.shootSound = Clip("Shoot");
        gun.playerInventory = inventory;

        Storage storage = Make("Storage", null, 0f, -10f).AddComponent<Storage>();
        health.storage = storage;
        inventory.storage = storage;
        money.moneyText = Text("Money", canvas);
        inventory.seedCountText = Text("Seeds", canvas);
        storage.TomatoAmmo = Text("Tomato Ammo", canvas);
        storage.appleAmmo = Text("Apple Ammo", canvas);
        storage.grapeAmmo = Text("Grape Ammo", canvas);
        storage.bananaAmmo = Text("Banana Ammo", canvas);
        storage.carrotAmmo = Text("Carrot Ammo", canvas);
        storage.pumpkinAmmo = Text("Pumpkin Ammo", canvas);
        health.healthSlider = Make("Health Bar", canvas.transform).AddComponent<Slider>();

        string[] tools = { "Gun", "Watering Can", "Seeds" };
        inventory.hotbarSlots = tools.Select((tool, i) => Make("Slot " + (i + 1) + " " + tool, canvas.transform)).ToArray();
        inventory.hotbarItems = tools.Select(tool => Make("Held " + tool, player.transform)).ToArray();
        for (int i = 1; i < 3; i++)
        {
            inventory.hotbarSlots[i].SetActive(false);
            inventory.hotbarItems[i].SetActive(false);
        }

        GameObject[] firing = fruits.Select(fruit => Make("Firing " + fruit, canvas.transform)).ToArray();
        gun.tomatoUI = firing[0];
        gun.appleUI = firing[1];
        gun.grapeUI = firing[2];
        gun.bananaUI = firing[3];
        gun.carrotUI = firing[4];
        gun.pumpkinUI = firing[5];

        WinLoseManager winLose = canvas.AddComponent<WinLoseManager>();
        winLose.winScreen = Screen("Win Screen", canvas, menu);
        winLose.loseScreen = Screen("Lose Screen", canvas, menu);
        health.man = winLose;

        // Prefabs, in ShootGun's fruit order
        GameObject explosion = Engine.MakePrefab(Make("Explosion"));
        float[] damages = { 10f, 15f, 4f, 10f, 6f, 20f };
        gun.fruitPrefabs = new GameObject[fruits.Length];
        for (int i = 0; i < fruits.Length; i++)
        {
            GameObject fruit = Engine.MakePrefab(Make(fruits[i]));
            fruit.AddComponent<Rigidbody>();
            fruit.AddComponent<Collider>().radius = 0.2f;
            FruitProjectile projectile = fruit.AddComponent<FruitProjectile>();
            projectile.fruitType = (FruitProjectile.FruitType)i;
            projectile.damage = damages[i];
            projectile.explosionFXPrefab = explosion;
            gun.fruitPrefabs[i] = fruit;
        }
        GameObject aoe = Engine.MakePrefab(Make("Magic AoE"));
        Zone(aoe, 2f);
        aoe.AddComponent<BossAOE>();

        // Farms: one a fruit, two plots each, along -x
        GameObject[] farms = new GameObject[fruits.Length];
        for (int i = 0; i < fruits.Length; i++)
        {
            float x = -5f * (i + 1);
            farms[i] = Make(fruits[i] + " Farm", null, x);
            for (int k = 0; k < 2; k++)
            {
                GameObject plot = Make(fruits[i] + " Plot " + (k + 1), farms[i].transform, x, -4f * k);
                Zone(plot, 1.5f);
                Crop crop = plot.AddComponent<Crop>();
                crop.cropType = Enum.Parse<Crop.CropType>(fruits[i]);
                crop.cropYield = i == 0 ? 10 : 5;
                crop.storage = storage;
                crop.playerInventory = inventory;
                crop.growthStages = new[] { "Seedling", "Sprout", "Ripe" }
                    .Select(stage => Make(fruits[i] + " " + stage, plot.transform, x, -4f * k)).ToArray();
            }
        }

        GameObject shopZone = Make("Shop", null, 5f);
        Zone(shopZone, 1.5f);
        Shop shop = shopZone.AddComponent<Shop>();
        GameObject shopMenu = Make("Shop Menu", canvas.transform);
        shop.playerMoney = money;
        shop.playerInventory = inventory;
        shop.shopMenuUI = shopMenu;
        shop.fps = fps;
        ShopButtons buttons = canvas.AddComponent<ShopButtons>();
        buttons.damageLevelText = Text("Damage Level", shopMenu);
        buttons.damageCostText = Text("Damage Cost", shopMenu);
        Button("Damage", shopMenu, buttons.PurchaseDamage);
        buttons.healthLevelText = Text("Health Level", shopMenu);
        buttons.healthCostText = Text("Health Cost", shopMenu);
        Button("Health", shopMenu, buttons.PurchaseHealth);
        buttons.speedLevelText = Text("Speed Level", shopMenu);
        buttons.speedCostText = Text("Speed Cost", shopMenu);
        Button("Speed", shopMenu, buttons.PurchaseSpeed);
        Button("Close", shopMenu, buttons.exitShop);
        buttons.fps = fps;
        buttons.playerMoney = money;
        buttons.shootGun = gun;
        buttons.playerHealth = health;
        buttons.shopUI = shopMenu;

        foreach (float x in new[] { -4f, 0f, 4f })
        {
            GameObject zombie = Make("Zombie", null, x, 15f);
            zombie.tag = "Zombie";
            Body(zombie);
            ZombieHealth zombieHealth = zombie.AddComponent<ZombieHealth>();
            zombieHealth.health = 30f;
            zombieHealth.playerMoney = money;
        }

        // Bosses: one a locked farm's group plus the final boss, along z = 40
        string[] groups = { "Apple", "Grape", "Banana", "Carrot", "Pumpkin", "Final" };
        GameObject[] bosses = new GameObject[groups.Length];
        for (int i = 0; i < groups.Length; i++)
        {
            float x = 20f * (i + 1);
            bosses[i] = Make(groups[i] + " Boss", null, x, 40f);
            bosses[i].tag = "Boss";
            Body(bosses[i]);
            bosses[i].AddComponent<NavMeshAgent>();
            BossHealth bossHealth = bosses[i].AddComponent<BossHealth>();
            bossHealth.health = bossHealth.maxHealth = i == groups.Length - 1 ? 60f : 30f;
            bossHealth.stars = Make(groups[i] + " Boss Stars", canvas.transform);
            bossHealth.healthText = Text(groups[i] + " Boss Health", canvas);
            BossAI ai = bosses[i].AddComponent<BossAI>();
            ai.outpostPosition = Make(groups[i] + " Outpost", null, x, 40f).transform;
            ai.playerTransform = player.transform;
            ai.aoePrefab = aoe;
        }

        GameProgressionManager progression = Make("Progression").AddComponent<GameProgressionManager>();
        progression.appleBosses = new[] { bosses[0] };
        progression.grapeBosses = new[] { bosses[1] };
        progression.bananaBosses = new[] { bosses[2] };
        progression.carrotBosses = new[] { bosses[3] };
        progression.pumpkinBosses = new[] { bosses[4] };
        progression.finalBosses = new[] { bosses[5] };
        progression.appleFarm = farms[1];
        progression.grapeFarm = farms[2];
        progression.bananaFarm = farms[3];
        progression.carrotFarm = farms[4];
        progression.pumpkinFarm = farms[5];
        progression.man = winLose;
        progression.farmUnlockAudioSource = progression.gameObject.AddComponent<AudioSource>();
        progression.appleUnlockSound = Clip("Apple farm unlocked");
        progression.grapeUnlockSound = Clip("Grape farm unlocked");
        progression.bananaUnlockSound = Clip("Banana farm unlocked");
        progression.carrotUnlockSound = Clip("Carrot farm unlocked");
        progression.pumpkinUnlockSound = Clip("Pumpkin farm unlocked");

        Make("Windmill", null, 0f, -20f).AddComponent<Rotate>();
    }
}
