using UnityEngine;

/// <summary>
/// Implemented by scripts whose state goes into GameData; the data manager calls these.
/// </summary>
public interface IDataPersistence
{
    void LoadData(GameData data);//Data to load

    /// <summary>
    /// The same object is passed to every implementer, so each one writes only its own fields.
    /// </summary>
    void SaveData(ref GameData data);//save itself
}
