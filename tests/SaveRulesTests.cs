/*
 * Unit tests drive SaveLoadManager and GameData directly against a LevelData holding two ranked
 * roles, A and B, each with a maximum of 100. They check that Load brings back what SaveLevel
 * wrote (chapter reached, slot list, affection), that a missing file or an empty guid adds no
 * slot, that autosaves are merged by node and affection, and that affection updates clamp at zero.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveRulesTests : GameTest
{
    readonly LevelData levelData = ScriptableObject.CreateInstance<LevelData>();
    readonly SaveLoadManager manager;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with fresh level data and a
    /// manager set to level 1.
    /// </summary>
    public SaveRulesTests()
    {
        levelData.Favorabilities.Add(new Favorability { roleName = "A", MaxFavorability = 100, isRank = true });
        levelData.Favorabilities.Add(new Favorability { roleName = "B", MaxFavorability = 100, isRank = true });
        manager = new GameObject("SaveLoadManager").AddComponent<SaveLoadManager>();
        manager._levelData = levelData;
        manager.currentLevel = 1;
    }

    [Fact]
    public void SaveThenLoadRestoresChapterSavesAndAffection()
    {
        var chooser = new GameObject("ChapterChooser").AddComponent<ChapterChooser>();
        chooser._LevelData = levelData;
        Engine.Frame(); // ChapterChooser registers itself in Start
        chooser.MaxChapter = 3;
        levelData.Favorabilities[0].favorabilityData = 20;
        // The save captures MaxChapter 3 and role A at 20, so resetting them to 1, an empty list
        // and 0 below proves Load takes them back from the file.
        manager.SaveLevel(Intro, "slot", false, false);

        chooser.MaxChapter = 1;
        levelData.Levels.Clear();
        levelData.Favorabilities[0].favorabilityData = 0;
        manager.Load();

        Assert.Equal(3, chooser.MaxChapter);
        Assert.Equal("slot", Assert.Single(levelData.Levels).saveName);
        Assert.Equal(20, levelData.Favorabilities[0].favorabilityData);
    }

    [Fact]
    public void LoadWithoutFileChangesNothingAndEmptyGuidOnlyWrites()
    {
        levelData.Favorabilities[0].favorabilityData = 5;
        // Load runs before anything has been saved in this test, so A's 5 must survive it.
        manager.Load();
        Assert.Equal(5, levelData.Favorabilities[0].favorabilityData);

        manager.SaveLevel("", "", false, false);
        Assert.Empty(levelData.Levels);
        Assert.True(File.Exists(Path.Combine(PersistentPath, "save.json")));
    }

    [Fact]
    public void AutosaveAddsNoSlotWhileAnAutosaveOfTheNodeHoldsTheSameAffection()
    {
        manager.AutoSaveLevel(Intro, "Ch1_Autosave_1", false, false);
        // A second autosave name at the same node with unchanged affection is absorbed into the
        // first slot.
        manager.AutoSaveLevel(Intro, "Ch1_Autosave_2", false, false);
        Assert.Single(levelData.Levels);

        // One role changed is enough for a new slot.
        levelData.Favorabilities[0].favorabilityData = 10;
        manager.AutoSaveLevel(Intro, "Ch1_Autosave_2", false, false);
        Assert.Equal(2, levelData.Levels.Count);

        // The same name again updates that slot instead of adding one.
        levelData.Favorabilities[0].favorabilityData = 30;
        levelData.Favorabilities[1].favorabilityData = 30;
        manager.AutoSaveLevel(Intro, "Ch1_Autosave_1", false, false);
        Assert.Equal(2, levelData.Levels.Count);
        // _favorabilitiesLts holds the slot's affection per role in Favorabilities order, so the
        // updated first slot carries both 30s.
        Assert.Equal(new[] { 30f, 30f }, levelData.Levels[0]._favorabilitiesLts);
    }
}

public class AffectionRulesTests : GameTest
{
    [Fact]
    public void UpdateClampsAtZeroSkipsNegativeRolesAndLookupTakesTheMatchingRole()
    {
        var levelData = ScriptableObject.CreateInstance<LevelData>();
        levelData.Favorabilities.Add(new Favorability { roleName = "A", favorabilityData = 3 });
        levelData.Favorabilities.Add(new Favorability { roleName = "B", favorabilityData = -1 });
        var gameData = new GameObject("Game").AddComponent<GameData>();
        gameData._LevelData = levelData;

        // A at 3 minus 5 clamps to 0, while B at -1 stays at -1 despite the +10.
        gameData.UpdateCharacterValue("favor|A", -5);
        gameData.UpdateCharacterValue("favor|B", 10);

        // The lookup matches the role after the bar whatever the prefix, and an unknown role reads
        // as 0.
        Assert.Equal(0, gameData.GetNPCValue("x|A"));
        Assert.Equal(-1, gameData.GetNPCValue("x|B"));
        Assert.Equal(0, gameData.GetNPCValue("x|nobody"));
    }
}
