using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Writes one save file in the persistent data folder: the data of every registered ISaveable plus the
/// archives and affection values of the LevelData asset, and reads it back.
/// </summary>
public class SaveLoadManager : Singleton<SaveLoadManager>
{
    public LevelData _levelData;

    //当前节点
    public string curGuid;

    //当前章节
    public int currentLevel;

    private readonly List<ISaveable> saveables = new List<ISaveable>();

    private string SavePath => Path.Combine(Application.persistentDataPath, "save.json");

    private class SaveFile
    {
        public Dictionary<string, GameSaveData> saveData = new Dictionary<string, GameSaveData>();
        public List<Level> Levels = new List<Level>();
        public List<Favorability> Favorabilities = new List<Favorability>();
    }

    // The save is read once when the game scene starts, so the menu's Saves and Rank show it.
    private void Start()
    {
        Load();
    }

    public void RegisterSaveable(ISaveable saveable)
    {
        if (!saveables.Contains(saveable))
        {
            saveables.Add(saveable);
        }
    }

    public void Save()
    {
        SaveFile file = new SaveFile { Levels = _levelData.Levels, Favorabilities = _levelData.Favorabilities };
        foreach (ISaveable saveable in saveables)
        {
            file.saveData[saveable.GetType().Name] = saveable.GenerateSaveData();
        }
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(file, Formatting.Indented));
    }

    /// <summary>
    /// Without a save file nothing changes.
    /// </summary>
    public void Load()
    {
        if (!File.Exists(SavePath))
        {
            return;
        }
        SaveFile file = JsonConvert.DeserializeObject<SaveFile>(File.ReadAllText(SavePath));
        _levelData.Levels = file.Levels;
        _levelData.Favorabilities = file.Favorabilities;
        foreach (ISaveable saveable in saveables)
        {
            if (file.saveData.TryGetValue(saveable.GetType().Name, out GameSaveData data))
            {
                saveable.RestoreGameData(data);
            }
        }
    }

    /// <summary>
    /// Adds the archive when a guid is given, then writes the file; an empty guid only writes.
    /// </summary>
    public void SaveLevel(string guid, string saveName, bool isNew, bool isEnding)
    {
        if (!string.IsNullOrEmpty(guid))
        {
            _levelData.AddArchive(guid, saveName, isNew, isEnding);
        }
        Save();
    }

    /// <summary>
    /// Skips the save when an autosave of this node already holds the same affection.
    /// </summary>
    public void AutoSaveLevel(string guid, string saveName, bool isNew, bool isEnding)
    {
        if (_levelData.DoesAutoSaveExistAlready(guid, saveName, isNew, isEnding))
        {
            return;
        }
        _levelData.AddOrUpdateAutosave(guid, saveName, isNew, isEnding);
        Save();
    }
}
