using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, with its own save folder, and plays it through
/// frames, input and clicks.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// A fresh random folder per test, so no save from one test is seen by another.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public GameTests()
    {
        // Clears the engine's static state from the previous test; it must run before the game
        // starts.
        Engine.Reset();
        // A new run of the program starts unpaused.
        PauseController.gamePause = false;
        // Set before Host.Start, so everything the game saves or loads goes to this test's folder.
        Application.persistentDataPath = folder;
        // The same spawns and drops on every run (with this seed wave 1 drops a coin and a potion).
        Random.InitState(3);
        // Starts after the seed is set, so the first spawns already follow it.
        Host.Start();
    }

    public void Dispose()
    {
        // The folder only exists once something wrote a save, and it may hold files, hence the
        // recursive delete.
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }

    static GameController Game { get { return GameController.instance; } }
    static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }
    static Enemy[] Enemies { get { return Object.FindObjectsOfType<Enemy>(); } }
    static List<string> Heard { get { return AudioSource.heard; } }

    /// <summary>
    /// Takes the first screen line after its "texts: " prefix. For example, "texts: Health : 100 |
    /// Wave : 1" gives "Health : 100" and "Wave : 1".
    /// </summary>
    static string[] Texts() { return Host.Screen().Split('\n')[0].Substring("texts: ".Length).Split(" | "); }

    static void Click(string label) { Assert.True(Host.Click(label), "no button " + label); }

    /// <summary>
    /// At most 3000 frames, so a condition that never holds fails the assert rather than hanging.
    /// The keys are held on every frame.
    /// </summary>
    static void RunUntil(Func<bool> done, params KeyCode[] keys)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Host.Frames(1, keys);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Only x and y count, so z offsets never change the distance.
    /// </summary>
    static float Distance(Vector3 a, Vector3 b) { return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }

    /// <summary>
    /// Same folder and file name the game loads from, so a test can plant a save before clicking.
    /// </summary>
    void Save(GameData data) { new FileDataHandler(folder, "save.json").Save(data); }
    GameData Saved() { return new FileDataHandler(folder, "save.json").Load(); }

    // Stands still through wave 1: its 11 enemies hit the player for 8 each, then the shop opens.
    static void ReachBreak()
    {
        Click("New Game");
        RunUntil(() => Game.InBrake);
    }

    [Fact]
    public void NewGameStartsFreshAndKeepsTheHighScore()
    {
        Save(new GameData { HighScores = 50, scores = 30, money = 7, currHealth = 40, wave = 3 });
        Click("New Game");
        // A new game resets health, wave, score and coins but keeps the saved high score of 50.
        Assert.Equal((100f, 1, 0, 0f, 50), (Game.health, Game.wave, Game.scores, Game.money, Game.HighScores));
        Assert.Equal(new[] { "Health : 100", "Scores : 0", "Wave : 1" }, Texts());
    }

    [Fact]
    public void ContinueBringsBackTheSavedGame()
    {
        ReachBreak();
        Game.health = 60;
        Game.maxhealth = 110;
        Game.playerDamage = 9;
        Game.shooting_delay = 0.2f;
        Game.scores = 40;
        Game.money = 6;
        Click("Next Wave");
        // At 28 units per 50 frames, 10 frames move about 5.6, which is why x must end above 4.
        Host.Frames(10, KeyCode.D);
        RunUntil(() => WaveController.InWave);
        float x = Player.position.x;
        Host.Frames(1, KeyCode.Escape);
        Click("Lobby");
        Click("Continue");
        // The high score follows the better score: 40 beats the default 0.
        Assert.Equal((60f, 110f, 9f, 0.2f, 40, 6f, 2, 40), (Game.health, Game.maxhealth, Game.playerDamage, Game.shooting_delay, Game.scores, Game.money, Game.wave, Game.HighScores));
        Assert.True(x > 4);
        Assert.Equal(x, Player.position.x);
    }

    [Fact]
    public void HowToPlayOpensAndClosesAndExitQuits()
    {
        Click("How to Play");
        Assert.Contains("Close", Texts());
        Click("Close");
        Assert.DoesNotContain("Close", Texts());
        Click("Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PlayerWalksAndRuns()
    {
        Click("New Game");
        Animator animator = Player.GetComponent<Animator>();
        // Expected gain over 50 frames: 28 walking, 40 with Shift held.
        foreach ((KeyCode[] keys, float speed) in new[] { (new[] { KeyCode.D }, 28f), (new[] { KeyCode.D, KeyCode.LeftShift }, 40f) })
        {
            Host.Frames(1, keys);
            float x = Player.position.x;
            Host.Frames(50, keys);
            Assert.Equal(x + speed, Player.position.x, 2);
            Assert.True(animator.GetBool("isRunning"));
        }
        // A frame with no keys must stop the run animation.
        Host.Frames(1);
        Assert.False(animator.GetBool("isRunning"));
    }

    [Fact]
    public void AClickFiresOneBulletTowardThePointerOncePerDelay()
    {
        Click("New Game");
        Input.mousePosition = new Vector3(-10, 0, 0);
        Host.Frames(1, KeyCode.Mouse0);
        Host.Frames(2);
        Transform bullet = Object.FindObjectsOfType<Bullet>().Single().transform;
        // Two frames after the shot the bullet is 2.6 along the line toward the pointer at (-10,
        // 0).
        Assert.Equal(-2.6f, bullet.position.x, 2);
        Assert.Equal(0f, bullet.position.y, 2);
        // Pressed inside the delay, then held past it: no shot; a new click after it fires.
        Host.Frames(1, KeyCode.Mouse0);
        Host.Frames(30, KeyCode.Mouse0);
        Assert.Single(Heard, "shoot");
        Host.Frames(1, KeyCode.Mouse0);
        Assert.Equal(2, Heard.Count(s => s == "shoot"));
    }

    [Fact]
    public void Wave1SpawnsElevenEnemiesAtTheSpawnPointsThatChaseThePlayer()
    {
        Click("New Game");
        Vector3[] spawnPoints = { new Vector3(40, 0, 0), new Vector3(-40, 0, 0), new Vector3(0, 30, 0) };
        HashSet<Enemy> seen = new HashSet<Enemy>();
        RunUntil(() =>
        {
            foreach (Enemy enemy in Enemies.Where(seen.Add))
            {
                // One frame's step of 0.3 from its spawn point, toward the player.
                Assert.Contains(spawnPoints, p => Math.Abs(Distance(p, enemy.transform.position) - 0.3f) < 0.01f && Distance(enemy.transform.position, Player.position) < Distance(p, Player.position));
                // Every wave 1 enemy has 12 health and deals 8 damage.
                Assert.Equal((12f, 8f), (enemy.maxHealth, enemy.DamageToPlayer));
            }
            return Game.InBrake;
        });
        Assert.Equal(11, seen.Count);
    }

    [Fact]
    public void ThreeHitsKillAnEnemyForTenPoints()
    {
        Click("New Game");
        Enemy enemy = Enemies.Single();
        // Shots of 5 damage take 12 to 7 (58%), 2 (17%), then -3, which kills.
        foreach ((float health, string percent) in new[] { (7f, "58"), (2f, "17"), (-3f, null) })
        {
            Input.mousePosition = enemy.transform.position;
            Heard.Clear();
            Host.Frames(1, KeyCode.Mouse0);
            // The list was cleared first, so this wait matches this shot's hit only.
            RunUntil(() => Heard.Contains("EnemyGotHit"));
            if (percent != null)
            {
                Assert.Equal(health, enemy.health);
                Assert.Contains(percent, Texts());
            }
        }
        Assert.Contains("EnemyDie", Heard);
        Assert.Equal(10, Game.scores);
        Assert.True(enemy == null);
    }

    [Fact]
    public void AnEnemyThatReachesThePlayerHurtsAndIsGone()
    {
        Click("New Game");
        Enemy enemy = Enemies.Single();
        RunUntil(() => enemy == null);
        // 100 minus one enemy's 8 damage.
        Assert.Equal(92, Game.health);
        Assert.Contains("PlayerGotHit", Heard);
    }

    [Fact]
    public void CoinsAndPotionsArePickedUp()
    {
        Click("New Game");
        // 100 damage kills a 12 health enemy in one shot.
        Game.playerDamage = 100;
        HashSet<Type> picked = new HashSet<Type>();
        while (picked.Count < 2)
        {
            // Shoots the nearest enemy once it comes close, then walks onto what it drops.
            RunUntil(() => Enemies.Any(e => Distance(e.transform.position, Player.position) < 6));
            Enemy enemy = Enemies.OrderBy(e => Distance(e.transform.position, Player.position)).First();
            Input.mousePosition = enemy.transform.position;
            Host.Frames(1, KeyCode.Mouse0);
            RunUntil(() => enemy == null);
            // Expects at most one drop on the field at a time; two would throw.
            Component award = Object.FindObjectsOfType<Award_Money>().Concat<Component>(Object.FindObjectsOfType<Award_Recover>()).SingleOrDefault();
            if (award == null)
            {
                // Not every kill drops something, so the loop goes on to the next enemy.
                continue;
            }
            float money = Game.money;
            // Lowered so a potion's heal shows: it must end between 98 and 100.
            Game.health = 90;
            Heard.Clear();
            while (award != null)
            {
                Vector3 to = award.transform.position - Player.position;
                // Mouse0 marks "no key on this axis" and is filtered out below. The 0.5 dead zone
                // stops the player jittering around the drop.
                KeyCode[] keys = { to.x > 0.5f ? KeyCode.D : to.x < -0.5f ? KeyCode.A : KeyCode.Mouse0, to.y > 0.5f ? KeyCode.W : to.y < -0.5f ? KeyCode.S : KeyCode.Mouse0 };
                Host.Frames(1, keys.Where(k => k != KeyCode.Mouse0).ToArray());
            }
            picked.Add(award.GetType());
            if (award is Award_Money)
            {
                Assert.InRange(Game.money - money, 0, 2);
                Assert.Contains("goldAward", Heard);
            }
            else
            {
                Assert.InRange(Game.health, 98, 100);
                Assert.Contains("recoverAward", Heard);
            }
        }
    }

    [Fact]
    public void AnEmptyFinishedWaveOpensTheShopAndStopsTime()
    {
        ReachBreak();
        Assert.Equal(2, Game.wave);
        Assert.Equal(0, Time.timeScale);
        Assert.Subset(Texts().ToHashSet(), new HashSet<string> { "Coins: " + Game.money, "Damage", "Health", "Attack Speed" });
        float time = Time.time;
        // With timeScale at 0, frames pass but game time does not.
        Host.Frames(10);
        Assert.Equal(time, Time.time);
    }

    [Fact]
    public void TheShopSellsUpgradesOnlyForEnoughCoins()
    {
        ReachBreak();
        Game.money = 12;
        Click("Damage");
        Click("Health");
        Click("Attack Speed");
        Assert.Equal((0f, 7f, 105f), (Game.money, Game.playerDamage, Game.maxhealth));
        // One Attack Speed buy adds 0.1 shots per second: 1 / (4 + 0.1) ≈ 0.244.
        Assert.Equal(1 / (1 / 0.25f + 0.1f), Game.shooting_delay, 5);
        Click("Damage");
        // A buy without enough coins changes neither coins nor damage.
        Assert.Equal((0f, 7f), (Game.money, Game.playerDamage));
        // The warning is still up 23 frames after the failed buy and gone by 25.
        Host.Frames(23);
        Assert.Contains("Not enough coins", Texts());
        Host.Frames(2);
        Assert.DoesNotContain("Not enough coins", Texts());
    }

    [Fact]
    public void NextWaveCountsDownFiveSecondsThenStartsAndSavesTheWave()
    {
        ReachBreak();
        Click("Next Wave");
        Assert.Equal(1, Time.timeScale);
        // The countdown already reads 4 on the click frame and runs about 5 seconds of game time.
        Assert.Contains("Next Wave In : 4", Texts());
        Assert.DoesNotContain("Damage", Texts());
        float start = Time.time;
        RunUntil(() => WaveController.InWave);
        Assert.Equal(5, Time.time - start, 1);
        Assert.Equal(2, Saved().wave);
        Assert.Contains("Wave : 2", Texts());
    }

    [Fact]
    public void EscapePausesAndResumeOrEscapeGoesOn()
    {
        Click("New Game");
        foreach (Action resume in new Action[] { () => Host.Frames(1, KeyCode.Escape), () => Click("Resume") })
        {
            Host.Frames(1, KeyCode.Escape);
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("Paused", Texts());
            resume();
            Assert.Equal(1, Time.timeScale);
            Assert.DoesNotContain("Paused", Texts());
        }
        Host.Frames(1, KeyCode.Escape);
        Click("Lobby");
        Assert.Contains("New Game", Texts());
    }

    [Fact]
    public void GameOverShowsTheScoresThenRestartsOrLeaves()
    {
        Save(new GameData { HighScores = 50 });
        Click("New Game");
        Game.health = 5;
        Game.scores = 20;
        // 8 damage from the first enemy takes health 5 below zero and ends the game.
        RunUntil(() => Texts().Contains("Scores:20"));
        Assert.Contains("High Scores:50", Texts());
        Assert.Equal(0, Time.timeScale);
        Click("Restart");
        // Restart resets health and score, keeps the high score and unpauses.
        Assert.Equal((100f, 0, 50, 1f), (Game.health, Game.scores, Game.HighScores, Time.timeScale));
        Game.health = 0;
        RunUntil(() => Texts().Contains("Lobby"));
        Click("Lobby");
        Assert.Contains("New Game", Texts());
    }

    [Fact]
    public void MissingOrBrokenSavesGiveADefaultGameAndOnlyABetterScoreIsTheNewHighScore()
    {
        // No save file yet, and an unparsable one also counts as no save.
        Assert.False(DataPersistenceManager.instance.gotGameData());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "save.json"), "not json");
        Assert.False(DataPersistenceManager.instance.gotGameData());
        Click("Continue");
        // Continue with no usable save gives the default game.
        Assert.Equal((100f, 1, 0), (Game.health, Game.wave, Game.scores));
        Assert.True(DataPersistenceManager.instance.gotGameData());
        // With the file gone mid-game, the check finds no save and the next save still writes the game.
        File.Delete(Path.Combine(folder, "save.json"));
        Assert.False(DataPersistenceManager.instance.gotGameData());
        Game.scores = 30;
        DataPersistenceManager.instance.SaveGame();
        Assert.Equal(30, Saved().scores);
        // A saved score of 40 leaves the high score at 50; 60 raises it to 60.
        foreach ((int scores, int highScores) in new[] { (40, 50), (60, 60) })
        {
            Save(new GameData { scores = scores, HighScores = 50 });
            Host.Frames(1, KeyCode.Escape);
            Click("Lobby");
            Click("Continue");
            Assert.Equal(highScores, Saved().HighScores);
        }
    }

    [Fact]
    public void MusicStartsOnceAndBothChannelsMute()
    {
        // Only the music plays before any click, and going back to the lobby must not start it
        // again.
        Assert.Equal(new[] { "BGM" }, Heard);
        Heard.Clear();
        Click("New Game");
        Host.Frames(1, KeyCode.Escape);
        Click("Lobby");
        Assert.DoesNotContain("BGM", Heard);
        // The first Audio object, kept across scenes, holds the music and the effects.
        AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
        Assert.True(sources[0].isPlaying);
        foreach ((string label, AudioSource source) in new[] { ("Music", sources[0]), ("Effects", sources[1]) })
        {
            Click(label);
            Assert.True(source.mute);
            Click(label);
            Assert.False(source.mute);
        }
    }
}
