/*
 * Tests game rules with objects built in code or reached from the menu: judge nodes, archive
 * slots, localization lookups and shallow copying of data assets. The judge test assigns its own
 * chapter to a Game component and asks it to resolve the judge node for each comparison type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void JudgeNodeTakesYesOrNoByItsComparison()
    {
        var chapter = ScriptableObject.CreateInstance<StoryContainer>();
        chapter.StoryNodeDatas.Add(new StoryNodeData { Guid = "yes" });
        chapter.StoryNodeDatas.Add(new StoryNodeData { Guid = "no" });
        // The judge's two ports, named as written here, lead to the nodes "yes" and "no".
        chapter.NodeLinks.Add(new NodeLinkData { BaseNodeGuid = "judge", PortName = "是", TargetNodeGuid = "yes" });
        chapter.NodeLinks.Add(new NodeLinkData { BaseNodeGuid = "judge", PortName = "否", TargetNodeGuid = "no" });
        var judge = new JudgeNodeData { Guid = "judge", ValueName = "x|A", Value = 5 };
        chapter.JudgeNodeDatas.Add(judge);
        var levelData = ScriptableObject.CreateInstance<LevelData>();
        levelData.Favorabilities.Add(new Favorability { roleName = "A", favorabilityData = 5 });
        var go = new GameObject("Game");
        var game = go.AddComponent<Game>();
        go.AddComponent<GameData>()._LevelData = levelData;
        // One frame runs before the chapter is assigned, so the new components have started.
        Engine.Frame();
        game.currentChapter = chapter;

        // Take sets the comparison type and returns the guid of the node the judge resolves to, or
        // null when it resolves to none.
        string Take(int type) { judge.JudgeType = type; return game.TryGetStoryNodeDataByGUID("judge")?.Guid; }
        // At the threshold: > and < say no, ==, >= and <= say yes; an unknown type finds nothing.
        Assert.Equal(new[] { "no", "no", "yes", "yes", "yes", null }, Enumerable.Range(0, 6).Select(Take));
        levelData.Favorabilities[0].favorabilityData = 6;
        // With the value 6 against a threshold of 5, types 0 to 4 give yes, no, no, yes, no, which
        // matches >, <, ==, >= and <= in that order.
        Assert.Equal(new[] { "yes", "no", "no", "yes", "no" }, Enumerable.Range(0, 5).Select(Take));
    }

    [Fact]
    public void ArchiveUpdatesTheMatchingSlotUntilItIsMarkedNew()
    {
        var levelData = ScriptableObject.CreateInstance<LevelData>();
        levelData.Favorabilities.Add(new Favorability { roleName = "A" });
        var manager = new GameObject("SaveLoadManager").AddComponent<SaveLoadManager>();
        manager._levelData = levelData;
        manager.curGuid = Intro;
        manager.currentLevel = 1;

        levelData.AddArchive(Intro, "slot", false, false);
        levelData.Favorabilities[0].favorabilityData = 7;
        // Passing true makes this call replace the values of the entry already added rather than
        // adding one, so the single entry holds 7.
        levelData.AddArchive(Intro, "slot", true, false);
        Assert.Equal(7, Assert.Single(levelData.Levels)._favorabilitiesLts[0]);

        levelData.AddArchive(Intro, "slot", false, false); // the slot is now marked new, so this adds one
        levelData.AddArchive(Intro, "other", false, false);
        Assert.Equal(new[] { "slot", "slot", "other" }, levelData.Levels.Select(l => l.saveName));
    }

    [Fact]
    public void LocalizationListsAndSetsLanguagesAndReportsWhatIsMissing()
    {
        OpenMenu();
        var loc = LocalizationManager.Instance;
        // Languages are listed as "name (code)", and an unknown key comes back prefixed with
        // MISSING_.
        Assert.Equal(new List<string> { "English (en)", "中文 (zh)" }, loc.GetFormattedLanguageList());
        Assert.Equal("English", loc.GetLanguageNameFromCode("en"));
        Assert.Equal("MISSING_nothing", loc.GetLocalizedString("nothing"));

        Run("click Btn_NewGame", "click Chapter1/Btn_Play");
        Assert.Equal("Go home", loc.GetChoiceText(Intro, "d3d94468-02a4-4e5b-b6c7-8d9e0f1a2b04"));
        // A choice guid that the chapter does not hold gives a CHOICE_NOT_FOUND_ prefixed value.
        Assert.StartsWith("CHOICE_NOT_FOUND_", loc.GetChoiceText(Intro, Intro));

        // A display string without a bracketed code leaves the language as it was.
        loc.SetLanguageByDisplayString("no brackets");
        Assert.Equal("English (en)", loc.GetCurrentFormattedName());
        loc.SetLanguageByDisplayString("中文 (zh)");
        Assert.Equal("中文 (zh)", loc.GetCurrentFormattedName());
        Assert.Equal("回家", loc.GetChoiceText(Intro, "d3d94468-02a4-4e5b-b6c7-8d9e0f1a2b04"));
        Assert.Equal("苏晴", loc.GetLocalizedString("苏晴"));

        // Chapter 3 has no choice file, so every lookup for it reports the missing file.
        ChapterChooser.Instance.CurChapter = 3;
        Assert.Equal("MISSING_CHAPTER_FILE", loc.GetChoiceText(Intro, Cafe));
    }

    [Fact]
    public void CopyScriptableObjectCopiesPublicFieldsSharingTheirValues()
    {
        var original = ScriptableObject.CreateInstance<LevelData>();
        original.Favorabilities.Add(new Favorability { roleName = "A" });
        // The copy is a new object whose list fields refer to the same lists as the original's.
        var copy = original.CopyScriptableObject();
        Assert.NotSame(original, copy);
        Assert.Same(original.Favorabilities, copy.Favorabilities);
        Assert.Same(original.Levels, copy.Levels);
    }
}
