/*
 * Keeps one scene-wide instance that hides five farm objects at start. It then polls every frame
 * and shows each farm, logs it and plays its unlock sound once all bosses in that farm's list are
 * defeated. A separate check waits until the final list and all five farm lists are defeated, then
 * reports the win through WinLoseManager. Boss state is read only from whether each boss object
 * still exists and is active, so no other script has to notify this one.
 */
using UnityEngine;

public class GameProgressionManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject.
    /// </summary>
    public static GameProgressionManager Instance;

    public GameObject[] appleBosses;
    public GameObject[] grapeBosses;
    public GameObject[] bananaBosses;
    public GameObject[] carrotBosses;
    public GameObject[] pumpkinBosses;

    public GameObject appleFarm;
    public GameObject grapeFarm;
    public GameObject bananaFarm;
    public GameObject carrotFarm;
    public GameObject pumpkinFarm;
    public GameObject[] finalBosses;

    public WinLoseManager man;
    /// <summary>
    /// Latch so the win is reported once, even though the win conditions stay true on every later
    /// frame.
    /// </summary>
    bool playerHasWon;

    [Header("Farm Unlock Sounds")]
    public AudioSource farmUnlockAudioSource;
    public AudioClip appleUnlockSound;
    public AudioClip grapeUnlockSound;
    public AudioClip bananaUnlockSound;
    public AudioClip carrotUnlockSound;
    public AudioClip pumpkinUnlockSound;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Returning here stops a discarded duplicate from hiding the farms that the live
            // instance manages.
            Destroy(gameObject);
            return;
        }

        if (appleFarm != null) appleFarm.SetActive(false);
        if (grapeFarm != null) grapeFarm.SetActive(false);
        if (bananaFarm != null) bananaFarm.SetActive(false);
        if (carrotFarm != null) carrotFarm.SetActive(false);
        if (pumpkinFarm != null) pumpkinFarm.SetActive(false);
    }

    private void Update()
    {
        // The activeSelf test means a farm's log and sound fire only on the frame it first
        // qualifies; once shown, it is skipped.
        if (!appleFarm.activeSelf && AreAllBossesDefeated(appleBosses))
        {
            Debug.Log("Unlocked Apple farm!");
            appleFarm.SetActive(true);
            PlayFarmUnlockSound(appleUnlockSound);
        }

        if (!grapeFarm.activeSelf && AreAllBossesDefeated(grapeBosses))
        {
            Debug.Log("Unlocked Grape farm!");
            grapeFarm.SetActive(true);
            PlayFarmUnlockSound(grapeUnlockSound);
        }

        if (!bananaFarm.activeSelf && AreAllBossesDefeated(bananaBosses))
        {
            Debug.Log("Unlocked Banana farm!");
            bananaFarm.SetActive(true);
            PlayFarmUnlockSound(bananaUnlockSound);
        }

        if (!carrotFarm.activeSelf && AreAllBossesDefeated(carrotBosses))
        {
            Debug.Log("Unlocked Carrot farm!");
            carrotFarm.SetActive(true);
            PlayFarmUnlockSound(carrotUnlockSound);
        }

        if (!pumpkinFarm.activeSelf && AreAllBossesDefeated(pumpkinBosses))
        {
            Debug.Log("Unlocked Pumpkin farm!");
            pumpkinFarm.SetActive(true);
            PlayFarmUnlockSound(pumpkinUnlockSound);
        }

        if (
            (!playerHasWon)
            &&
            AreAllBossesDefeated(finalBosses) && 
            AreAllBossesDefeated(pumpkinBosses) && 
            AreAllBossesDefeated(carrotBosses) && 
            AreAllBossesDefeated(bananaBosses) && 
            AreAllBossesDefeated(grapeBosses) && 
            AreAllBossesDefeated(appleBosses)
        ) {
            PlayerWins();
            playerHasWon = true;
        }

    }

    /// <summary>
    /// A boss counts as defeated when its entry is null (Unity compares destroyed objects equal to
    /// null) or when it is inactive in the hierarchy, so disabling a parent also counts. An empty
    /// array yields true, so a farm with no bosses unlocks on the first frame.
    /// </summary>
    bool AreAllBossesDefeated(GameObject[] bosses)
    {
        foreach (GameObject boss in bosses)
        {
            if (boss != null && boss.activeInHierarchy)
                return false;
        }
        return true;
    }

    void PlayerWins()
    {
        Debug.Log("PLAYER WINS THE GAME!");
        man.PlayerWins();
    }

    void PlayFarmUnlockSound(AudioClip clip)
    {
        if (farmUnlockAudioSource != null && clip != null)
        {
            // PlayOneShot lets an unlock sound overlap a clip that is already playing on the same
            // source.
            farmUnlockAudioSource.PlayOneShot(clip);
        }
    }
}
