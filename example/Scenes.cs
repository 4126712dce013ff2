/*
 * Registers one builder for each scene name, and each builder creates that scene's objects, adds
 * the script components and fills their serialized fields by reflection through Set. MainMenu
 * builds the audio object, a save manager and the menu buttons, whose clicks call StartBtn methods
 * on the one instance made here. GameScene builds the prefab objects first, then hands each one to
 * the script that copies it. Register must run before LoadScene names either scene, because the
 * load looks the builder up in SceneManager.builders by that name and a missing key throws.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds the two scenes the scripts load by name, in code, as the engine's scene files would.
/// Objects are made in the scripts' execution order; prefabs wait under an inactive "Prefabs" object.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Assigning by key replaces any earlier builder, so calling Register twice does no harm.
        SceneManager.builders["MainMenu"] = MainMenu;
        SceneManager.builders["GameScene"] = GameScene;
    }

    static void MainMenu()
    {
        GameObject audio = Make("Audio", null, "bgm");
        // Music and effects get separate AudioSource components, and a source only records a clip
        // while its own mute is off, so each of the two can be silenced without the other.
        AudioSource music = audio.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "BGM" };
        AudioController controller = audio.AddComponent<AudioController>();
        Set(controller, "_musicSource", music);
        Set(controller, "_effectSource", audio.AddComponent<AudioSource>());
        // Each clip is named after its field without the underscore, and heard stores clip names,
        // so the printed sounds read as these names, for example shoot or EnemyDie.
        foreach (string clip in new[] { "PlayerGotHit", "shoot", "goldAward", "recoverAward", "EnemyGotHit", "EnemyDie", "BGM" })
        {
            Set(controller, "_" + clip, new AudioClip { name = clip });
        }
        audio.AddComponent<DontDestroyOnLoad>();

        // GameScene makes its own manager with the same file name, because loading a scene
        // destroys every root object that is not kept, this one included.
        Set(Make("DataPersistenceManager").AddComponent<DataPersistenceManager>(), "fileName", "save.json");

        GameObject menu = Make("Menu");
        StartBtn start = menu.AddComponent<StartBtn>();
        Button(menu, "New Game", start.newGameBtn);
        Button(menu, "Continue", start.continueBtn);
        Button(menu, "How to Play", start.ShowHowToPlay);
        Button(menu, "Exit", start.exit);
        // The kept AudioController plays the sounds, so the buttons reach it through instance.
        Button(menu, "Music", () => AudioController.instance.ToggleMusic());
        Button(menu, "Effects", () => AudioController.instance.ToggleEffect());
        GameObject howToPlay = Make("Howtoplay", menu.transform);
        Label(howToPlay, "WASD move, Left Shift runs, the mouse aims, Fire1 shoots, Escape pauses");
        Button(howToPlay, "Close", start.CloseHowToPlay);
        Set(start, "Howtoplay", howToPlay);
    }

    static void GameScene()
    {
        GameObject prefabs = Make("Prefabs");
        // Everything under this holder is inactive in the hierarchy, so it never wakes, and
        // FindObjectsOfType, contacts and the screen text skip it. A copy placed at the root keeps
        // activeSelf true, so it wakes as soon as it is made.
        prefabs.SetActive(false);
        GameObject bullet = Make("Bullet", prefabs.transform, "bullets");
        bullet.AddComponent<Bullet>();
        Collider(bullet, 0.5f, false);
        GameObject coin = Make("Coin", prefabs.transform, "money");
        coin.AddComponent<Award_Money>();
        Collider(coin, 1, true);
        GameObject potion = Make("Potion", prefabs.transform);
        potion.AddComponent<Award_Recover>();
        Collider(potion, 1, true);
        Enemy enemy = Make("Enemy", prefabs.transform, "enemy").AddComponent<Enemy>();
        // Contact is a circle test on the sum of the radii: a bullet at 0.5 and an enemy at 1.5
        // touch once their centres are less than 2.0 apart. Neither is a trigger, so each side
        // gets OnCollisionEnter2D, while the coin and potion triggers produce OnTriggerEnter2D.
        Collider(enemy.gameObject, 1.5f, false);
        // These point at components outside the enemy's tree, so every enemy copy keeps pointing
        // at these same prefab originals.
        enemy.moneyPrefab = coin.GetComponent<Award_Money>();
        enemy.recoverPrefab = potion.GetComponent<Award_Recover>();
        // The panel, bar and percent text sit inside the enemy's tree, so a copied enemy gets its
        // own copies, and HealthBar, HealthPanel and TargetImage are redirected to them.
        GameObject healthPanel = Make("HealthPanel", enemy.transform);
        Slider healthBar = Make("HealthBar", healthPanel.transform).AddComponent<Slider>();
        healthBar.fillImage = Make("Fill", healthBar.transform).AddComponent<Image>();
        GameObject percent = Make("Percent", healthPanel.transform);
        percent.AddComponent<Text>();
        percent.AddComponent<FillValueNumber>().TargetImage = healthBar.fillImage;
        Set(enemy, "HealthBar", healthBar);
        Set(enemy, "HealthPanel", healthPanel);
        GameObject item = Make("Item", prefabs.transform);
        item.AddComponent<Button>();
        foreach (string part in new[] { "cost", "Title", "Description" })
        {
            Make(part, item.transform).AddComponent<TMP_Text>();
        }
        Make("Image", item.transform).AddComponent<Image>();

        GameController gameController = Make("GameController", null, "GameController").AddComponent<GameController>();
        GameObject gameOver = Make("GameOverScreen");
        GameOverScreen gameOverScreen = gameOver.AddComponent<GameOverScreen>();
        Set(gameOverScreen, "Scores", Label(gameOver, ""));
        Set(gameOverScreen, "HighScores", Label(gameOver, ""));
        Button(gameOver, "Restart", gameOverScreen.RestartBtn);
        Button(gameOver, "Lobby", gameOverScreen.LobbyBtn);
        // It is deactivated before the builder returns, and objects only wake after that, so
        // GameOverScreen stays unawoken until it is set active.
        gameOver.SetActive(false);
        Set(gameController, "gameOverScreen", gameOverScreen);
        GameObject shop = Make("Shop");
        ShopController shopController = shop.AddComponent<ShopController>();
        Set(shopController, "title", Label(shop, ""));
        Set(shopController, "shopContent", Make("Content", shop.transform).transform);
        GameObject noCoins = Make("NoenoughCoins", shop.transform);
        Label(noCoins, "Not enough coins");
        noCoins.SetActive(false);
        Set(shopController, "NoenoughCoins", noCoins);
        Set(shopController, "itemPrefab", item);
        Set(shopController, "upgrades", new[] { Upgrade("Damage", 5, "+2 damage a bullet"), Upgrade("Health", 3, "+5 max health"), Upgrade("Attack Speed", 4, "+0.1 shots a second") });
        // The listener is null here because ExitBrakeBtn can only be added once this object
        // exists; its method is attached on the next lines, and the same instance is passed to
        // WaveController at the end.
        GameObject nextWave = Button(shop, "Next Wave", null);
        ExitBrakeBtn exitBrake = nextWave.AddComponent<ExitBrakeBtn>();
        nextWave.GetComponent<Button>().onClick.AddListener(exitBrake.ExitBrake);
        // ShopController does not wake and gets no Update until this object is set active.
        shop.SetActive(false);
        Set(gameController, "BrakeUI", shopController);

        Set(Make("DataPersistenceManager").AddComponent<DataPersistenceManager>(), "fileName", "save.json");

        GameObject player = Make("Player", null, "Player");
        player.AddComponent<Player>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Collider(player, 1, false);
        GameObject weapon = Make("Weapon", player.transform);
        WeaponParent weaponParent = weapon.AddComponent<WeaponParent>();
        Set(weaponParent, "GUN", Make("GUN", weapon.transform).transform);
        Set(weaponParent, "bulletPrefab", bullet.GetComponent<Bullet>());

        GameObject hud = Make("HUD");
        UImanager ui = hud.AddComponent<UImanager>();
        foreach (string field in new[] { "Health", "Scores", "NextWave" })
        {
            // Each of the three fields gets its own empty label on the HUD.
            Set(ui, field, Label(hud, ""));
        }

        GameObject pause = Make("Pause");
        PauseController pauseController = pause.AddComponent<PauseController>();
        GameObject pauseUI = Make("PauseUI", pause.transform);
        Label(pauseUI, "Paused");
        Button(pauseUI, "Resume", pauseController.ResumeBtn);
        Button(pauseUI, "Lobby", pauseController.LobbyBtn);
        // Only the panel is hidden, so PauseController on its active parent keeps receiving
        // messages.
        pauseUI.SetActive(false);
        Set(pauseController, "PauseUI", pauseUI);

        GameObject waves = Make("WaveController");
        WaveController waveController = waves.AddComponent<WaveController>();
        Transform[] spawnArea = { Make("Spawn", waves.transform).transform, Make("Spawn", waves.transform).transform, Make("Spawn", waves.transform).transform };
        // The parent sits at the origin, so these world positions are also the local offsets: two
        // points 40 units to either side and one 30 units up.
        spawnArea[0].position = new Vector3(40, 0, 0);
        spawnArea[1].position = new Vector3(-40, 0, 0);
        spawnArea[2].position = new Vector3(0, 30, 0);
        Set(waveController, "spawnArea", spawnArea);
        Set(waveController, "enemyPrefab", enemy);
        Set(waveController, "ExitBreakBtnRef", exitBrake);
    }

    /// <summary>
    /// SetParent keeps the world position, which is the origin for a new object, so a child starts
    /// at its parent's world origin and not at the parent's position.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent);
        return go;
    }

    // Sets a serialized field by name, private ones too, as the engine's scene loading does.
    static void Set(Component target, string field, object value)
    {
        // GetField returns null when the name matches no field, and SetValue then throws. A
        // private field declared in a base class is not found either. A value of the wrong type
        // makes SetValue throw an ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static TMP_Text Label(GameObject parent, string text)
    {
        // Each label is a separate child named Text; the component is returned so that Set can
        // wire it.
        TMP_Text label = Make("Text", parent.transform).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(GameObject parent, string label, UnityAction action)
    {
        // The label is both the object's name and its text; Host.Click matches that text and walks
        // up the parents to this Button.
        GameObject go = Make(label, parent.transform);
        go.AddComponent<TMP_Text>().text = label;
        Button button = go.AddComponent<Button>();
        // A null action leaves the caller to add the listener later, as Next Wave does.
        if (action != null)
        {
            button.onClick.AddListener(action);
        }
        return go;
    }

    static void Collider(GameObject go, float radius, bool isTrigger)
    {
        Collider2D collider = go.AddComponent<Collider2D>();
        // Contacts treats this radius as a circle around the object's position.
        collider.radius = radius;
        collider.isTrigger = isTrigger;
    }

    static ShopController.Upgrade Upgrade(string name, int cost, string description)
    {
        // Each upgrade gets its own non-null Sprite.
        return new ShopController.Upgrade { Name = name, cost = cost, Description = description, image = new Sprite() };
    }
}
