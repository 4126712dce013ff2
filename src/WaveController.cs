/*
 * Runs waves of enemies. Each wave spawns a wave-scaled number of enemies at evenly spaced times
 * from random spawn points. It ends once its timer has elapsed and no enemy-tagged objects remain.
 * Ending a wave bumps the wave number and starts a break. ExitBrakeBtn then calls
 * StartWaveCountDown, and when that countdown runs out the next wave begins, saving the game
 * first.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
    [SerializeField] private Transform[] spawnArea;
    [SerializeField] private Enemy enemyPrefab;
    public int MobToSpawn;
    private int SpawnPoint;
    public float WaveDuration = 20f;
    public static float NextWave;
    private float WaveInterval = 5f;
    private float WaveTimer;
    private float SpawnInterval;
    private float SpawnTimer;
    private bool InWaveInterval;
    public int BasicMob = 10;
    public static bool InWave;
    private int MobsAlive;
    public static WaveController instance;
    [SerializeField] private ExitBrakeBtn ExitBreakBtnRef;
    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        NextWave = 0f;
        InWave = true;
        GameController.instance.InBrake = false;
        InWaveInterval = false;
        NewWave(GameController.instance.wave);
        
    }

    void FixedUpdate()
    {
        if (GameController.gameOver == false && PauseController.gamePause == false)
        {
            if (InWave)
            {
                MobsAlive = GameObject.FindGameObjectsWithTag("enemy").Length;
                // Steps that spawn an enemy skip the timer countdown.
                if (SpawnTimer <= 0f && MobToSpawn > 0)
                {
                    SpawnTimer = SpawnInterval;
                    Summon();
                }
                else
                {
                    SpawnTimer -= Time.fixedDeltaTime;
                    WaveTimer -= Time.fixedDeltaTime;
                }
                // Setting InBrake with Braked false lets GameController.Update open the shop on
                // its next frame.
                if (WaveTimer <= 0f && MobsAlive == 0)
                {
                    GameController.instance.wave += 1;

                    InWave = false;
                    GameController.instance.InBrake = true;
                    GameController.instance.Braked = false;

                }
            }
            if (NextWave > 0f)
            {
                InWaveInterval = true;
                NextWave -= Time.fixedDeltaTime;
            }
            else
            {
                // Reached once the countdown has run out after having been active, which
                // InWaveInterval records.
                if (NextWave < 1f && InWaveInterval == true)
                {
                    InWaveInterval = false;
                    InWave = true;
                    NewWave(GameController.instance.wave);
                }
            }
        }
    }
    public void StartWaveCountDown()
    {
        NextWave = WaveInterval;
    }
    private void NewWave(int wave)
    {
        DataPersistenceManager.instance.SaveGame();
        // At wave 3, 10 + floor(4.5) = 14 enemies spawn about 20 / 14 = 1.43 seconds apart.
        MobToSpawn = BasicMob + Mathf.FloorToInt(1.5f * wave);
        Debug.Log(MobToSpawn);
        SpawnInterval = WaveDuration / MobToSpawn;
        WaveTimer = WaveDuration;
    }
    private void Summon()
    {
        MobToSpawn--;
        // Picks index 0, 1 or 2, so spawnArea needs at least three entries, and entries after
        // those are never used.
        SpawnPoint = Random.Range(0, 3);
        Instantiate(enemyPrefab, spawnArea[SpawnPoint].position, transform.rotation);
    }
}
