/*
 * Escape toggles a pause panel unless the game is over, and the player, weapon and wave scripts
 * read the static gamePause flag. Pausing and resuming go through CheckResume, so resuming leaves
 * time frozen while a break or game over is still active. The lobby button clears the flag before
 * loading the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseController : MonoBehaviour
{
    [SerializeField] private GameObject PauseUI;
    public static bool gamePause;

    // Update is called once per frame
    void Update()
    {
        if (!GameController.gameOver)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (gamePause)
                {
                    Resume();
                }
                else
                {
                    Pause();
                }
            }
        }
        
    }
    public void ResumeBtn()
    {
        gamePause = false;
        Resume();
    }

    private void Pause()
    {
        gamePause = true;
        PauseUI.SetActive(true);
        GameController.CheckResume();
    }
    public void LobbyBtn()
    {
        gamePause = false;
        GameController.CheckResume();
        SceneManager.LoadScene("MainMenu");
    }

    private void Resume()
    {
        gamePause = false;
        PauseUI.SetActive(false);
        GameController.CheckResume();
    }
}
