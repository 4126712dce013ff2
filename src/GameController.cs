/*
 * Holds the run's shared state (health, stats, money, scores, wave and break flags) behind a
 * static instance that other scripts read and change. It copies that state to and from GameData
 * and shows the game-over screen when gameOver is set. It opens the shop once per break, and
 * CheckResume derives Time.timeScale from the game-over, pause and break flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameController : MonoBehaviour,IDataPersistence
{
    [SerializeField] public float maxhealth = 100;
    [SerializeField] public float health;
    
    [SerializeField] public float shooting_delay = 0.25f;
    public float initSpeed = 28f;
    public float fastSpeed = 40f;
    public float playerDamage = 5;

    [SerializeField] public float money;
    [SerializeField] public int scores;
    [SerializeField] public int HighScores;
    public int wave = 1;
    public int tmpWave = 1;
    public bool InBrake;
    public bool Braked;
    [SerializeField] public static bool gameOver;//true will end game
    public static GameController instance;
    [SerializeField] private GameOverScreen gameOverScreen;
    [SerializeField] private ShopController BrakeUI;
    [SerializeField] private float ShowGameTime;
    /// <summary>
    /// Awake sets fresh-run defaults; LoadData overwrites most of them when the persistence manager
    /// pushes saved data.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        initSpeed = 28f;
        fastSpeed = 40f;
        health = 100;
        scores = 0;
        gameOver = false;
        InBrake = false;
        Braked = false;
        wave = 1;
        shooting_delay = 0.25f;

    }

    


    public void LoadData(GameData data)
    {
        this.health = data.currHealth;
        this.maxhealth = data.maxHealth;
        this.shooting_delay = data.attack_delay;
        this.playerDamage = data.playerDamage;
        this.scores = data.scores;
        this.wave = data.wave;
        this.HighScores = data.HighScores;
        this.money = data.money;
    }

    public void SaveData(ref GameData data)
    {
        data.currHealth = this.health;
        data.maxHealth = this.maxhealth;
        data.attack_delay = this.shooting_delay;
        data.playerDamage = this.playerDamage;
        data.scores = this.scores;
        // The stored high score only rises, and only when the current score beats it.
        if(scores > data.HighScores)
        {
            data.HighScores = this.scores;
        }
        data.wave = this.wave;
        data.money = this.money;
    }

    // Update is called once per frame
    void Update()
    {

        ShowGameTime = Time.time;
        if (gameOver)
        {
            GameOver();
        }
        // Braked makes Brake run once per break; WaveController clears it when a wave ends.
        if (InBrake && !Braked)
        {
            Brake();
        }
    }
    public void checkHealth()
    {
        // Player.Update calls this every frame, so health is clamped to 0..maxhealth, and a drop
        // to 0 sets gameOver.
        if (health >= maxhealth)
        {
            health = maxhealth;
        }
        if (health <= 0)
        {
            gameOver = true;
            health = 0;
        }

    }

    public void GameOver() 
    {
        // Setup runs CheckResume while gameOver is still true, which freezes time before the flag
        // is cleared.
        gameOverScreen.Setup(scores,HighScores);
        gameOver = false;
    }


    public static void CheckResume()
    {
        // Time runs only when the game is not over, not paused and not in a break; any one of them
        // sets timeScale to 0.
        if (gameOver == false && PauseController.gamePause == false && instance.InBrake == false) { Time.timeScale = 1; }
        else { Time.timeScale = 0; }
    }

    private void Brake() 
    {
        Braked = true;
        BrakeUI.Setup();
    }
    public void modifyHealth(float val)
    {
        health += val;
    }
    public void modifyDamage(float val)
    {
        playerDamage += val;
    }
    

    public void modifyScores(int val)
    {
        scores += val;
    }
    public void modifyMoney(float val)
    {
        money += val;
    }

    public void modifyShootingRate(float val)
    {
        // Adds val shots per second. At a delay of 0.25 (4 shots per second) and val 0.1, the
        // delay becomes 1 / 4.1, about 0.244.
        shooting_delay = 1 / ( 1 / shooting_delay + val);
    }



}
