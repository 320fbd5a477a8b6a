using UnityEngine;

/// <summary>
/// Shows the win or the lose screen and frees the cursor so the screen's button can be clicked.
/// </summary>
public class WinLoseManager : MonoBehaviour
{
    public GameObject winScreen;
    public GameObject loseScreen;

    public void PlayerWins()
    {
        winScreen.SetActive(true);
        FreeCursor();
    }

    public void PlayerLoses()
    {
        loseScreen.SetActive(true);
        FreeCursor();
    }

    void FreeCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
