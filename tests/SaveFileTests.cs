using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveFileTests
{
    [Fact]
    public void SavedGameReadsBackAndMissingOrBrokenFilesLoadAsNull()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        FileDataHandler handler = new FileDataHandler(folder, "save.json");
        Assert.Null(handler.Load());

        GameData saved = new GameData { scores = 30, HighScores = 50, money = 4, maxHealth = 105, currHealth = 60, playerDamage = 7, wave = 3, attack_delay = 0.2f, PlayerPos = new Vector2(5, -2) };
        handler.Save(saved);
        GameData loaded = handler.Load();
        Assert.Equal(JsonUtility.ToJson(saved, false), JsonUtility.ToJson(loaded, false));
        Assert.Equal(-2, loaded.PlayerPos.y);

        File.WriteAllText(Path.Combine(folder, "save.json"), "not json");
        Assert.Null(handler.Load());
        Directory.Delete(folder, true);
    }
}
