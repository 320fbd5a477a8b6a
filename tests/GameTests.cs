/*
 * Drives the game end to end by feeding newline-separated commands (key holds with seconds, waits,
 * clicks, number keys and show) to Program.Run or Program.Play, then reading back the captured
 * console text or the live scene objects. Game restarts from the menu and presses Start first,
 * while Play continues from the state the previous call left, so each test's steps build on one
 * another in order. Several tests set fields such as money, fruit counts or upgrade levels
 * directly to reach a case quickly before playing on.
 */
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
    /// <summary>
    /// Collects everything written to the console while the action runs. The finally block puts the
    /// old writer back even when the action throws, so later tests and the runner still print
    /// normally.
    /// </summary>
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

    /// <summary>
    /// These properties look their object up again on every use, so after a scene reload they reach
    /// the new objects rather than stale ones.
    /// </summary>
    static Storage Storage => Find<Storage>("Storage");
    static GameObject Player => GameObject.Find("Player");
    static float Health => Player.GetComponent<PlayerHealth>().currentHealth;

    /// <summary>
    /// OverlapSphere adds each collider's own radius, so a default 0.5 collider counts when its
    /// centre lies within 0.6 of (x, 0, z). If nothing is there, indexing [0] throws.
    /// </summary>
    static GameObject At(float x, float z) => Physics.OverlapSphere(new Vector3(x, 0f, z), 0.1f)[0].gameObject;

    // Menu and screens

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
        // Run is called directly so that Exit is the first click. The menu text must not appear
        // for the later show.
        string output = Output(() => Program.Run(new StringReader("click Exit\nshow")));
        Assert.Contains("Exiting game...", output);
        Assert.DoesNotContain("[Start]", output);
    }

    [Fact]
    public void MenuFromTheLoseScreenLeadsToAFreshGame()
    {
        Game("W 1");
        // The player is killed directly. The test then checks that Menu followed by Start resets
        // position, health and progression, and that no farm from the old run remains.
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

    // Walking and the hotbar

    [Fact]
    public void WalkingSprintingAndTheSpeedUpgrade()
    {
        // Speeds traced from the positions: W 1 reaches z 5, so walking covers 5 per second.
        // LeftShift with S 1 goes from 5 to -2, 7 per second sprinting. W 0.4 brings z from -2
        // back to 0. D 2 reaches the shop, where Speed is bought, so the last W 1 ends at 5.05,
        // the upgraded walk speed checked again in the upgrade test.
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
        // Key 3 picks the third slot, which is index 2.
        Assert.Equal(2, Player.GetComponent<PlayerInventory>().inventoryIndex);
        Assert.Contains("Slot 1 Gun", Play("1\nshow"));
    }

    // Farming, eating, pause, shop, upgrades, spinning

    [Fact]
    public void FarmAPlot()
    {
        // The first click comes with the gun selected. After 3 selects seeds, planting costs one
        // seed. The seedling has not grown after 5.1 s unwatered, grows to a sprout only after
        // watering, and after 5 s more, F leaves 10 tomatoes and no ripe plant. The plot then
        // takes a new planting.
        Assert.Contains("No seeds to plant!", Game("A 1\nMouse0"));
        string screen = Play("3\nMouse0\nwait 5.1\nshow");
        Assert.DoesNotContain("Crop watered!", screen);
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
        // Tomato is the fruit chosen for eating, so the apple is not touched until E moves the
        // choice on to apple.
        Assert.Contains("No tomato left to eat.", Play("F"));
        Play("E\nF");
        // Only 5 was lost, so eating the apple lands exactly on 100.
        Assert.Equal(100f, Health);
        Assert.Equal(0, Storage.appleCount);
        Player.GetComponent<PlayerHealth>().TakeDamage(5f);
        Assert.Contains("No apple left to eat.", Play("F"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        // Walking and 20 s of waiting while paused leave the player at the origin and the seedling
        // as it was. A second Escape resumes, and W 1 moves the usual 5.
        Game("3\nA 1\nMouse0\nEscape\nW 1\nwait 20");
        Assert.Equal(Vector3.zero.z, Player.transform.position.z);
        Assert.True(GameObject.Find("Tomato Seedling") != null);
        Play("Escape\nW 1");
        Assert.Equal(5f, Player.transform.position.z, 3);
    }

    [Fact]
    public void ShopOpensSellsSeedsAndCloses()
    {
        // From the origin, D 1 walks into the shop. While the shop is open, the cursor is unlocked
        // and further D input does not move the player.
        Game("D 1");
        Assert.Contains("Shop Menu", Play("show"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        float x = Player.transform.position.x;
        Play("D 1");
        Assert.Equal(x, Player.transform.position.x);
        // One seed costs 1: seeds go from 10 to 11 and money from 10 to 9.
        Assert.Contains("Seeds: Seeds: 11", Play("B\nshow"));
        Assert.Contains("Money: 9", Play("show"));
        Play("click Close");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.DoesNotContain("Shop Menu", Play("show"));
        Find<PlayerMoney>("Player").currentMoney = 0;
        Assert.Contains("Not enough money to buy seed!", Play("B"));
        // With no money, buying fails and the seed count stays 11.
        Assert.Contains("Seeds: Seeds: 11", Play("A 1\nB\nshow"));
    }

    [Fact]
    public void UpgradesRaiseLevelsChargeAndApply()
    {
        Game("D 1");
        Find<PlayerMoney>("Player").currentMoney = 30;
        // Thirty money covers three upgrades at 10 each, leaving 0. Damage Cost still reads 10G at
        // level 1, and a fourth purchase is refused without raising Health Level.
        string screen = Play("click Damage\nclick Health\nclick Speed\nshow");
        Assert.Contains("Damage Level: 1", screen);
        Assert.Contains("Damage Cost: 10G", screen);
        Assert.Contains("Money: 0", screen);
        // After one level of each: damage multiplier 1.1, max health 105, walk speed 5.05.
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
        // The cost rises with level. At damage level 50 it costs 30. At speed level 150 it is
        // already at its cap of 50 and still reads 50G after the purchase, hence 200 - 30 - 50 =
        // 120.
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
        // Two consumes on one tomato must leave 0, not -1.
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
        // A zero horizontal dot product means the forward direction after 2 s is at a right angle
        // to the one before.
        Assert.Equal(0f, before.x * windmill.forward.x + before.z * windmill.forward.z, 3);
    }

    // Firing, zombies, bosses, progression and the player's health

    [Fact]
    public void QAndEChooseTheFruitToFireAndToEatInStep()
    {
        // Q steps the choice back from Tomato to Pumpkin. The tests show the order Tomato, Apple,
        // Grape, Banana going forward with E, and the eating choice moves with it, so F then eats
        // pumpkin.
        Assert.Contains("Firing Pumpkin", Game("Q\nshow"));
        Player.GetComponent<PlayerHealth>().TakeDamage(30f);
        Storage.pumpkinCount = 1;
        Assert.Contains("Ate pumpkin", Play("F"));
        string screen = Play("E\nE\nshow");
        Assert.Contains("Firing Apple", screen);
        Assert.DoesNotContain("Firing Pumpkin", screen);
        Assert.Contains("No apple left to eat.", Play("F"));
    }

    [Fact]
    public void FireTakesOneFruitAShotAtItsRate()
    {
        Game();
        Storage.tomatoCount = 5;
        Storage.grapeCount = 50;
        // A one-second hold takes a single tomato but 9 or 10 grapes. The range allows for a last
        // shot landing at the edge of the second.
        Play("Mouse0 1");
        Assert.Equal(4, Storage.tomatoCount);
        Play("E\nE\nMouse0 1");
        Assert.InRange(Storage.grapeCount, 40, 41);
        // With no apples, firing prints a message and creates no apple projectile.
        Assert.Contains("No more Apple to shoot!", Play("Q\nwait 0.1\nMouse0"));
        Assert.Null(GameObject.Find("Apple(Clone)"));
    }

    [Fact]
    public void ASecondClickWaitsForTheFireRate()
    {
        Game();
        Storage.tomatoCount = 5;
        // The second click, made at once, and the click 0.4 s later fire nothing. The shot 0.5 s
        // after the first does.
        Play("Mouse0\nMouse0\nwait 0.4\nMouse0");
        Assert.Equal(4, Storage.tomatoCount);
        Play("wait 0.1\nMouse0");
        Assert.Equal(3, Storage.tomatoCount);
    }

    [Fact]
    public void ChargedBananaFliesFasterAndHitsHarder()
    {
        Game("E\nE\nE");
        Storage.bananaCount = 2;
        // Mouse1 held for 1.5 s charges the shot, and the Mouse1 Mouse0 step fires it. The test
        // expects damage 20 and a forward speed of 15.
        Play("Mouse1 1.5\nMouse1 Mouse0");
        FruitProjectile charged = Find<FruitProjectile>("Banana(Clone)");
        Assert.Equal(20f, charged.damage, 0);
        Assert.Equal(15f, charged.GetComponent<Rigidbody>().linearVelocity.z, 0);
        // The charged clone is removed so that the next Find reaches the uncharged banana,
        // expected at 10 × 5 / 3 ≈ 16.667.
        UnityEngine.Object.Destroy(charged.gameObject);
        Play("wait 1\nMouse0");
        Assert.Equal(10f * 5f / 3f, Find<FruitProjectile>("Banana(Clone)").damage, 3);
    }

    [Fact]
    public void AZombieHitToZeroDiesPaysAndIsFlung()
    {
        Game();
        Storage.tomatoCount = 3;
        // The money multiplier is 2. Money goes from its starting 10 to 20 with the death line
        // printed exactly once, although three shots are fired 0.5 s apart.
        Find<PlayerMoney>("Player").moneyMultiplier = 2;
        GameObject zombie = At(0f, 15f);
        string output = Play("Mouse0\nwait 0.5\nMouse0\nwait 0.5\nMouse0\nwait 1.5");
        Assert.Contains("Zombie took damage! Remaining health: 20", output);
        Assert.Single(output.Split('\n'), line => line == "Zombie is dead!");
        Assert.Contains("Money: 20", Play("show"));
        // The dead zombie is lifted above the ground and is gone 3 s later.
        Assert.True(zombie.transform.position.y > 0f);
        Play("wait 3");
        Assert.True(zombie == null);
    }

    [Fact]
    public void FruitHurtsABossAndAPumpkinHurtsAllAround()
    {
        // The walk puts the player in the boss's area. With a 1.5 damage multiplier, a single
        // tomato is expected to leave the Apple Boss at 15.
        Game("W 5.2\nD 4");
        Storage.tomatoCount = 1;
        Find<ShootGun>("Player").damageMultiplier = 1.5f;
        Assert.Contains("Apple Boss Health: 15", Play("Mouse0\nwait 1.5\nshow"));

        // Game restarts the scene, so the zombie at (-4, 15) is fresh. The pumpkin's blast kills a
        // zombie and leaves this neighbour at 20.
        Game("Q");
        Storage.pumpkinCount = 1;
        ZombieHealth left = At(-4f, 15f).GetComponent<ZombieHealth>();
        string output = Play("Mouse0\nwait 1.5");
        Assert.Contains("Pumpkin explodes!", output);
        Assert.Contains("Zombie is dead!", output);
        Assert.Equal(20f, left.health);
    }

    [Fact]
    public void BossRestsChasesHitsCastsAndGoesHome()
    {
        Game();
        Find<BossHealth>("Apple Boss").TakeDamage(10f);
        Assert.Contains("Apple Boss Health: 30", Play("wait 0.1\nshow"));
        // Staying near the boss for 4 s puts it into attack, and health drops to 80.
        string output = Play("W 5.2\nD 4\nwait 4");
        Assert.Contains("Boss switching to ATTACK mode!", output);
        Assert.Equal(80f, Health);
        // Backing off 10 units starts the magic attack and the return home. Health then keeps
        // dropping, by less than 10, over the next half second.
        output = Play("S 2\nwait 3");
        Assert.Contains("Boss performs MAGIC ATTACK!", output);
        Assert.Contains("Boss returning to outpost.", output);
        float health = Health;
        Play("wait 0.5");
        Assert.True(Health < health && Health > health - 10f);
        Assert.Contains("Boss returned to outpost.", Play("wait 8"));
        Assert.Equal(BossAI.BossState.Idle, Find<BossAI>("Apple Boss").currentState);
        // Once home, the boss is Idle and the magic area object is gone.
        Assert.Null(GameObject.Find("Magic AoE(Clone)"));
    }

    [Fact]
    public void EachChaseStartsWithFreshTimers()
    {
        // Each round approaches for 3.6 s, retreats for 3.6 s and waits 8 s. Three rounds give
        // three returns and no magic attack, so no chase carries time over from the one before.
        string chase = "W 3.6\nS 3.6\nwait 8\n";
        string output = Game("W 1.8\nD 4\n" + chase + chase + chase);
        Assert.Equal(3, output.Split('\n').Count(line => line == "Boss returned to outpost."));
        Assert.DoesNotContain("MAGIC", output);
    }

    [Fact]
    public void ABossDiesOnceAndIsGoneTenSecondsLater()
    {
        Game();
        GameObject boss = GameObject.Find("Apple Boss");
        boss.GetComponent<BossHealth>().TakeDamage(30f);
        // Half a second after death, stars replace the health readout, AI and agent are off, and
        // the body is lifted. It is still active at 9.5 s and inactive by 10.1 s.
        string screen = Play("wait 0.5\nshow");
        Assert.Contains("Apple Boss Stars", screen);
        Assert.DoesNotContain("Apple Boss Health", screen);
        Assert.False(boss.GetComponent<BossAI>().enabled);
        Assert.False(boss.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
        Assert.True(boss.transform.position.y > 0f);
        Play("wait 9");
        Assert.True(boss.activeSelf);
        Play("wait 0.6");
        Assert.False(boss.activeSelf);
    }

    [Fact]
    public void EachFallenGroupOpensItsFarmAndAllOfThemWin()
    {
        Game();
        Find<BossHealth>("Apple Boss").TakeDamage(30f);
        string output = Play("wait 10.1");
        Assert.Contains("Unlocked Apple farm!", output);
        // The audio stub prints each one-shot clip's name, so this line is the unlock sound.
        Assert.Contains("Sound: Apple farm unlocked", output);
        Assert.DoesNotContain("Grape", output);
        Assert.True(GameObject.Find("Apple Plot 1") != null);
        foreach (string group in new[] { "Grape", "Banana", "Carrot", "Pumpkin", "Final" })
            Find<BossHealth>(group + " Boss").TakeDamage(60f);
        // The extra second after show checks that the win line is printed once, not again on later
        // frames.
        output = Play("wait 10.1\nshow\nwait 1");
        Assert.Single(output.Split('\n'), line => line == "PLAYER WINS THE GAME!");
        Assert.Contains("Win Screen", output);
    }

    [Fact]
    public void ABossIsGoneWhenInactiveOrDestroyed()
    {
        Game();
        GameObject.Find("Grape Boss").SetActive(false);
        UnityEngine.Object.Destroy(GameObject.Find("Banana Boss"));
        // Both farms open within 0.1 s. A boss that is merely inactive or destroyed counts as
        // fallen without the ten-second wait a killed boss goes through.
        string output = Play("wait 0.1");
        Assert.Contains("Unlocked Grape farm!", output);
        Assert.Contains("Unlocked Banana farm!", output);
        Assert.DoesNotContain("Unlocked Apple farm!", output);
    }

    [Fact]
    public void PlayerLosesAtZeroHealthAndBossesStop()
    {
        // The 0.80 bar matches the 80 health after the boss's first hits. Twenty more seconds
        // beside it end at zero, show the lose screen and switch the boss AI off.
        Assert.Contains("Health Bar: 0.80", Game("W 5.2\nD 4\nwait 4\nshow"));
        string output = Play("wait 20\nshow");
        Assert.Contains("Lose Screen", output);
        Assert.Contains("Health Bar: 0.00", output);
        Assert.False(Find<BossAI>("Apple Boss").enabled);
    }
}
