using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through its input commands and checks what the screen and the
/// scripts show. The engine is static, so the tests run one at a time.
/// </summary>
public class GameTests
{
    static string Output(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>Starts the program at the menu, clicks Start and plays this input.</summary>
    static string Game(string input = "") => Output(() => Program.Run(new StringReader("click Start\n" + input)));

    /// <summary>Goes on with the running game.</summary>
    static string Play(string input) => Output(() => Program.Play(new StringReader(input)));

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static Storage Storage => Find<Storage>("Storage");
    static GameObject Player => GameObject.Find("Player");
    static float Health => Player.GetComponent<PlayerHealth>().currentHealth;

    static GameObject At(float x, float z) => Physics.OverlapSphere(new Vector3(x, 0f, z), 0.1f)[0].gameObject;

    // 1, 2, 3: menu and screens

    [Fact]
    public void StartLoadsTheGame()
    {
        string screen = Game("show");
        Assert.Contains("Money: 10", screen);
        Assert.Contains("Seeds: Seeds: 10", screen);
        Assert.Contains("Health Bar: 1.00", screen);
        Assert.DoesNotContain("[Start]", screen);
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        string output = Output(() => Program.Run(new StringReader("click Exit\nshow")));
        Assert.Contains("Exiting game...", output);
        Assert.DoesNotContain("[Start]", output);
    }

    [Fact]
    public void MenuFromTheLoseScreenLeadsToAFreshGame()
    {
        Game("W 1");
        Player.GetComponent<PlayerHealth>().TakeDamage(100f);
        Assert.Contains("[Menu]", Play("show"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        string screen = Play("click Menu\nclick Start\nshow");
        Assert.Contains("Health Bar: 1.00", screen);
        Assert.Contains("Player at (0.00, 0.00, 0.00)", screen);
        Assert.DoesNotContain("Lose Screen", screen);
        Assert.True(GameProgressionManager.Instance != null);
        Assert.Null(GameObject.Find("Apple Farm"));
    }

    // 4, 5: walking and the hotbar

    [Fact]
    public void WalkingSprintingAndTheSpeedUpgrade()
    {
        Assert.Contains("Player at (0.00, 0.00, 5.00)", Game("W 1\nshow"));
        Play("LeftShift S 1");
        Assert.Equal(-2f, Player.transform.position.z, 3);
        Play("A 1");
        Assert.Equal(-5f, Player.transform.position.x, 3);
        Play("W 0.4\nD 2\nclick Speed\nclick Close\nW 1");
        Assert.Equal(5.05f, Player.transform.position.z, 3);
    }

    [Fact]
    public void HotbarSelectsGunWateringCanAndSeeds()
    {
        string screen = Game("2\nshow");
        Assert.Contains("Slot 2 Watering Can", screen);
        Assert.DoesNotContain("Slot 1 Gun", screen);
        screen = Play("3\nshow");
        Assert.Contains("Slot 3 Seeds", screen);
        Assert.Equal(2, Player.GetComponent<PlayerInventory>().inventoryIndex);
        Assert.Contains("Slot 1 Gun", Play("1\nshow"));
    }

    // 6, 16, 17, 18, 19, 20: farming, eating, pause, shop, upgrades, spinning

    [Fact]
    public void FarmAPlot()
    {
        Assert.Contains("No seeds to plant!", Game("A 1\nMouse0"));
        string screen = Play("3\nMouse0\nshow");
        Assert.Contains("Seeds: Seeds: 9", screen);
        Assert.True(GameObject.Find("Tomato Seedling") != null);
        Assert.Contains("Crop watered!", Play("Mouse0\nwait 5.1"));
        Assert.True(GameObject.Find("Tomato Sprout") != null);
        Play("wait 5\nF");
        Assert.Contains("Tomato Ammo: 10", Play("show"));
        Assert.Null(GameObject.Find("Tomato Ripe"));
        Assert.Contains("Planted: Tomato", Play("Mouse0"));
    }

    [Fact]
    public void EatHealsUpToMaxHealth()
    {
        Game();
        Assert.Contains("Already at full health!", Play("F"));
        Player.GetComponent<PlayerHealth>().TakeDamage(5f);
        Storage.appleCount = 1;
        Assert.Contains("No tomato left to eat.", Play("F"));
        Play("E\nF");
        Assert.Equal(100f, Health);
        Assert.Equal(0, Storage.appleCount);
        Player.GetComponent<PlayerHealth>().TakeDamage(5f);
        Assert.Contains("No apple left to eat.", Play("F"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Game("3\nA 1\nMouse0\nEscape\nW 1\nwait 20");
        Assert.Equal(Vector3.zero.z, Player.transform.position.z);
        Assert.True(GameObject.Find("Tomato Seedling") != null);
        Play("Escape\nW 1");
        Assert.Equal(5f, Player.transform.position.z, 3);
    }

    [Fact]
    public void ShopOpensSellsSeedsAndCloses()
    {
        Game("D 1");
        Assert.Contains("Shop Menu", Play("show"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        float x = Player.transform.position.x;
        Play("D 1");
        Assert.Equal(x, Player.transform.position.x);
        Assert.Contains("Seeds: Seeds: 11", Play("B\nshow"));
        Assert.Contains("Money: 9", Play("show"));
        Play("click Close");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.DoesNotContain("Shop Menu", Play("show"));
        Find<PlayerMoney>("Player").currentMoney = 0;
        Assert.Contains("Not enough money to buy seed!", Play("B"));
        Assert.Contains("Seeds: Seeds: 11", Play("A 1\nB\nshow"));
    }

    [Fact]
    public void UpgradesRaiseLevelsChargeAndApply()
    {
        Game("D 1");
        Find<PlayerMoney>("Player").currentMoney = 30;
        string screen = Play("click Damage\nclick Health\nclick Speed\nshow");
        Assert.Contains("Damage Level: 1", screen);
        Assert.Contains("Damage Cost: 10G", screen);
        Assert.Contains("Money: 0", screen);
        Assert.Equal(1.1f, Find<ShootGun>("Player").damageMultiplier, 3);
        Assert.Equal(105f, Player.GetComponent<PlayerHealth>().maxHealth);
        Assert.Equal(5.05f, Find<FirstPersonController>("Player").walkSpeed, 3);
        Assert.Contains("Not enough money for Health Upgrade!", Play("click Health"));
        Assert.Contains("Health Level: 1", Play("show"));
    }

    [Fact]
    public void UpgradeCostRisesToMaxCostAndStays()
    {
        Game("D 1");
        ShopButtons shop = Find<ShopButtons>("Canvas");
        Find<PlayerMoney>("Player").currentMoney = 200;
        shop.damageLevel = 50;
        shop.speedLevel = 150;
        Play("click Damage\nclick Speed");
        Assert.Equal(200 - 30 - 50, Find<PlayerMoney>("Player").currentMoney);
        Assert.Contains("Speed Cost: 50G", Play("show"));
    }

    [Fact]
    public void StorageNamesIgnoreCase()
    {
        Game();
        Storage.AddFruit("TOMATO");
        Assert.True(Storage.HasFruit("tomato"));
        Storage.ConsumeFruit("Tomato");
        Storage.ConsumeFruit("tomato");
        Assert.Equal(0, Storage.tomatoCount);
        Assert.Contains("Unknown fruit type: kiwi", Output(() => Storage.AddFruit("kiwi")));
        Assert.False(Storage.HasFruit("kiwi"));
    }

    [Fact]
    public void WindmillTurnsAtItsRotationSpeed()
    {
        Game();
        Transform windmill = GameObject.Find("Windmill").transform;
        Vector3 before = windmill.forward;
        Play("wait 2");
        Assert.Equal(0f, before.x * windmill.forward.x + before.z * windmill.forward.z, 3);
    }
}
