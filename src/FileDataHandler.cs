/*
 * Reads and writes GameData as JSON in one file, built from a directory and a file name. Load
 * returns null when the file is missing or cannot be read or parsed. Save overwrites the file.
 * Both log errors instead of throwing.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class FileDataHandler
{
    private string dataDirPath = "";
    private string dataFileName = "";

    public FileDataHandler(string dataDirPath, string dataFileName)
    {
        this.dataDirPath = dataDirPath;
        this.dataFileName = dataFileName;
    }



    public GameData Load()
    {
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        GameData loadedData = null;
        if (File.Exists(fullPath))
        {
            try
            {
                string dataToLoad = "";
                using (FileStream stream = new FileStream(fullPath, FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        dataToLoad = reader.ReadToEnd();
                    }
                }
                // A read or parse exception falls to the catch below and leaves loadedData null.
                loadedData = JsonUtility.FromJson<GameData>(dataToLoad); 

            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.Log("Error occured when trying to load data from file :" + fullPath + "\n" + e);
            }
        }
        return loadedData;

    }


    public void Save(GameData data)
    {
        string fullPath = Path.Combine(dataDirPath, dataFileName);

        try
        {
            // Creates the directory if it is missing, so the first save can succeed.
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            // The second argument pretty-prints the JSON.
            string dataToStore = JsonUtility.ToJson(data, true);
            // FileMode.Create truncates an existing file, so each save fully replaces the previous
            // one.
            using (FileStream stream = new FileStream(fullPath, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(dataToStore);
                }
            }
            UnityEngine.Debug.Log("data saved " + fullPath);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("Error occured when trying to save data to file :" + fullPath + "\n" + e);
        }

    }
}
