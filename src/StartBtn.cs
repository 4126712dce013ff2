using UnityEngine;
using UnityEngine.SceneManagement;
public class StartBtn : MonoBehaviour
{
    [SerializeField] GameObject Howtoplay;
    // Start is called before the first frame update
    void Start()
    {
        Howtoplay.SetActive(false);
    }

    public void newGameBtn()    //create New Game
    {
        // Saves a fresh game before the scene loads, so GameController reads default stats from
        // the file.
        DataPersistenceManager.instance.ForcedNewGame();
        // Clears any freeze left over from a pause or game over in the previous scene.
        Time.timeScale = 1;
        SceneManager.LoadScene("GameScene");
    }
    public void continueBtn()   //continue a Game
    {
        DataPersistenceManager.instance.LoadGame();
        Time.timeScale = 1;
        SceneManager.LoadScene("GameScene");
    }
    public void ShowHowToPlay()
    {
        Howtoplay.SetActive(true);
    }
    public void CloseHowToPlay()
    {
        Howtoplay.SetActive(false);
    }
    public void exit()  //exit game
    {
        Application.Quit();
    }
}
