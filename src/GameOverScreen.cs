/*
 * Shows the final and high scores when the game ends and offers a restart or a return to the menu.
 * Restart wipes the save except the high score before reloading the game scene, while the lobby
 * button keeps the save. Both clear gameOver and call CheckResume before loading, so timeScale is
 * recomputed first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
public class GameOverScreen : MonoBehaviour
{
    [SerializeField] private TMP_Text Scores;
    [SerializeField] private TMP_Text HighScores;
    private GameObject player;
    public void Setup(int scores, int highScores) 
    {
        
        gameObject.SetActive(true);
        Scores.text = "Scores:" + scores;
        HighScores.text = "High Scores:" + highScores;
        GameController.CheckResume();
    }

    public void RestartBtn() 
    {
        GameController.gameOver = false;
        DataPersistenceManager.instance.ForcedNewGame();
        GameController.CheckResume();
        SceneManager.LoadScene("GameScene");
    }

    public void LobbyBtn()
    {
        GameController.gameOver = false;
        GameController.CheckResume();
        SceneManager.LoadScene("MainMenu");
    }
}
