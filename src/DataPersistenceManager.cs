/*
 * Saves and loads a single GameData through a FileDataHandler and hands it to every
 * IDataPersistence script found in the scene. Start builds the handler and the script list, then
 * loads. LoadGame pushes the data into each script, and SaveGame pulls each script's state into it
 * before writing the file. ForcedNewGame resets the save but keeps the high score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class DataPersistenceManager : MonoBehaviour
{
    [Header("File Storage Config")]
    [SerializeField] private string fileName;
    private GameData gameData;
    private List<IDataPersistence> dataPersistenceObjects;
    private FileDataHandler dataHandler;
    public static DataPersistenceManager instance { get; private set; }
    private int tmpHighScores;
    private void Awake() 
    {
        // A second manager logs an error and leaves instance pointing at the first one; the second
        // is not destroyed.
        if (instance != null) 
        {
            Debug.LogError("found another DataPersistenceManager");
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Replaces the in-memory data with the file contents when a save is found; with none, the
    /// in-memory data stays and this returns false.
    /// </summary>
    public bool gotGameData()
    {
        GameData loadedData = dataHandler.Load();
        if(loadedData == null)
        {
            return false;
        }
        else
        {
            gameData = loadedData;
            return true;
        }
        
    }

    private void Start()
    {
        // dataHandler is null until Start runs, so gotGameData, LoadGame, SaveGame and
        // ForcedNewGame all need Start to have run first.
        this.dataHandler = new FileDataHandler(Application.persistentDataPath, fileName);
        this.dataPersistenceObjects = FindAllDataPersistenceObjects();
        LoadGame();
    }


    public void NewGame()
    {
        this.gameData = new GameData();
    }

    public void ForcedNewGame()
    {
        // The old save is loaded only to carry its HighScores across. With no file, tmpHighScores
        // keeps whatever value it last held, which starts at 0.
        gameData = dataHandler.Load();
        if (gameData != null)
        {
            tmpHighScores = gameData.HighScores;
        }
        
        this.gameData = new GameData();
        this.gameData.HighScores = tmpHighScores;
        dataHandler.Save(gameData);
        // Reloading from the file just written pushes the fresh data into every registered script.
        LoadGame();
    }

    public void LoadGame()
    {
        //Load Saved Data from a file
        this.gameData = dataHandler.Load();

        //start a new game only there is no data (null)
        if(this.gameData == null)
        {
            Debug.Log("no data was found. Automatically create a new game data");
            NewGame();
        }

        //Push data to other scripts
        foreach(IDataPersistence scriptsObject in dataPersistenceObjects)
        {
            scriptsObject.LoadData(gameData);
        }
        Debug.Log("Loaded High Scores = " + gameData.HighScores);
    }

    public void SaveGame()
    {
        //retreive load game from other scripts
        foreach (IDataPersistence scriptsObject in dataPersistenceObjects)
        {
            // Passed by ref so each script writes into the shared gameData, one after another in
            // list order.
            scriptsObject.SaveData(ref gameData);
        }
        Debug.Log("Saved");
        this.dataHandler.Save(gameData);

    }
    private List<IDataPersistence> FindAllDataPersistenceObjects()
    {
        // The list is built once in Start, so scripts created later are not included unless this
        // method is called again.
        IEnumerable<IDataPersistence> dataPersistenceObjects = FindObjectsOfType<MonoBehaviour>().OfType<IDataPersistence>();

        return new List<IDataPersistence>(dataPersistenceObjects);
    }
}
