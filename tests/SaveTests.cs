/*
 * End-to-end tests drive the game through text commands such as click, key, look and quit, and
 * assert on the listing of what is on screen. Save files are seeded with SeedSave, whose array
 * gives the live affection per role and whose Save entries give slots with a name, node, chapter,
 * ending flag, time and affection snapshot. The tests cover the chapter chooser's Continue flow,
 * save list order, deleting and resuming slots, the affection tab and rank screen, corrupt guids,
 * and progress kept across a new run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void ContinueOpensSavesForChapterOneAndListsThePreviousChaptersEndingsWithTheirAffection()
    {
        OpenMenu();
        Assert.Contains("text Continue", Run("click Btn_Continue", "look"));
        // With nothing seeded, chapter 1's save list shows only its empty-state text.
        Assert.Contains("image 剧情", Run("click Chapter1/Btn_Play", "look"));
        Assert.Contains("text 没有剧情数据", Look());
        // With no ending saved the play button of chapter 2 is hidden; its call shows a tip.
        Run("click Btn_Return", "click Btn_Continue");
        ChapterChooser.Instance.OnChooseChapter(2);
        Assert.Contains("text 第1章没有通关，请返回继续游戏！", Look());

        // An ending at the list position equal to its chapter is skipped, so this one sits at 2.
        SeedSave(new float[3], Save("a", Intro, 1, false, 1), Save("b", Intro, 1, false, 2), Save("结局", Chapter1End, 1, true, 86400, 10, 0, 0));
        OpenMenu();
        Run("click Btn_Continue", "click Chapter2/Btn_Play");
        // The time argument is seconds since 1970, so 86400 is shown as 1970-01-02 00:00:00.
        InOrder(Look(), "text From chapter 1: 结局 - continue with this progress", "text 1970-01-02 00:00:00");
        // Opening the ending entry lists its texts and then Lin Xia with the saved 10; pressing
        // key 1 then plays c2_end.webm.
        InOrder(Run("click GoOnItemBtn(Clone)", "look"), "text 去车站", "text 留下", "text Lin Xia", "text 10");
        Assert.Contains("video c2_end.webm", Run("key 1", "look"));
    }

    [Fact]
    public void SaveListIsNewestFirstWithAffectionTabDeleteRankAndResume()
    {
        // The time argument orders the list newest first: 300, 200, 100 gives newer, middle,
        // older, whatever order they are seeded in.
        SeedSave(new float[] { 10, 0, 0 }, Save("older", Cafe, 1, false, 100, 10, 0, 0), Save("newer", Intro, 1, false, 300),
            Save("middle", Intro, 1, false, 200));
        OpenMenu();
        Run("click Btn_Save");
        InOrder(Look(), "text [1]:newer", "text [1]:middle", "text [1]:older");
        string affection = Run("click Btn_AffectionTab", "look");
        Assert.Contains("text Lin Xia:10%", affection);
        // The affection tab replaces the slot list along with its per-slot buttons.
        Assert.DoesNotContain("[1]:", affection);
        Assert.All(new[] { "Btn_Resume", "Btn_Delete", "Btn_ShowAffection" }, button => Assert.DoesNotContain(button, affection));

        // Btn_Delete#2 targets the second row, middle, which must then vanish from both the screen
        // and the save file.
        Run("click Btn_StoryTab", "click Btn_Delete#2");
        InOrder(Look(), "text [1]:newer", "text [1]:older");
        Assert.DoesNotContain("middle", Look());
        Assert.DoesNotContain("middle", File.ReadAllText(SavePath));

        Assert.DoesNotContain("Value 10", Run("click Btn_ShowAffection", "look")); // the newer save's own values
        Assert.Contains("text [1]:older", Run("click Btn_Return", "look"));
        Assert.Contains("text 没有好感度数据", Run("click Btn_AffectionTab", "look")); // the newer save's values are live now
        Run("click Btn_StoryTab");
        // After the delete the second row is the older save, whose snapshot has Lin Xia at 10.
        InOrder(Run("click Btn_ShowAffection#2", "look"), "text TOP1", "text Lin Xia", "text Affection 10%");

        Run("click Btn_Return");
        // Resuming older returns to its Cafe node, plays that video and sets Lin Xia's live
        // affection back to the saved 10.
        Assert.Contains("video c1_cafe.webm", Run("click Btn_Resume#2", "look"));
        Assert.Equal(10, Levels.Favorabilities[0].favorabilityData);
    }

    [Fact]
    public void ResumingASaveMadeAtAJudgePlaysTheBranchItPicks()
    {
        SeedSave(new float[] { 10, 0, 0 }, Save("after the café", Judge, 1, false, 100, 10, 0, 0));
        OpenMenu();
        // Resuming a save taken at a judge node runs the judge rather than stopping on it, so with
        // the saved affection of 10 the good branch plays.
        Run("click Btn_Continue", "click Chapter1/Btn_Play", "click Btn_Resume");
        Assert.Contains("video c1_good.webm", Look());
    }

    [Fact]
    public void ResumingAShortGuidStartsTheNextChapterOnlyForAnEnding()
    {
        // Newest first, broken (200) is the first row and ended (100) the second.
        SeedSave(new float[3], Save("ended", "short", 1, true, 100), Save("broken", "short", 1, false, 200));
        OpenMenu();
        Run("click Btn_Continue", "click Chapter1/Btn_Play");
        Assert.Contains("text Save corrupt, try another", Run("click Btn_Resume", "look"));
        // A corrupt non-ending save keeps the save screen open instead of leaving it.
        Assert.NotNull(GameObject.Find("UI_Save(Clone)"));

        Run("click Btn_Resume#2");
        Assert.Contains("text Save guid corrupt, starting next chapter from end", Look());
        // The ending save with a bad guid moves play on to chapter 2.
        Assert.Equal(2, ChapterChooser.Instance.CurChapter);
    }

    [Fact]
    public void RankListsRankedRolesHighestFirstWithBarsAndPercentages()
    {
        SeedSave(new float[] { 30, 60, 50 });
        OpenMenu();
        string rank = Run("click Btn_Rank", "look");
        // Each entry shows rank, portrait, name, bar, percentage and raw value; Su Qing's 60
        // appears as bar 0.60 and 60%.
        InOrder(rank, "image 设置标题备份", "text Ranking", "text TOP1", "image 苏晴", "text Su Qing", "slider Bar 0.60",
            "text Affection 60%", "text Value 60", "text TOP2", "text Lin Xia", "slider Bar 0.30", "text Affection 30%");
        // Chen Mo's 50 would outrank Lin Xia's 30, so its absence shows it is left out of the
        // ranking rather than cut off by count.
        Assert.DoesNotContain("Chen Mo", rank);

        Assert.Contains("text New game", Run("click Btn_Return", "look"));
        Run("click Btn_Rank", "click Btn_Setting");
        Assert.NotNull(GameObject.Find("UI_Setting(Clone)"));
    }

    [Fact]
    public void UnlockedChapterSavesAndAffectionSurviveANewRun()
    {
        // After quitting, the new run must read the unlocked chapter, the ending save and Lin
        // Xia's 10 back from the save file.
        PlayChapter1ToEnding();
        Run("click Btn_Return", "quit");

        OpenMenu();
        Assert.Contains("text From chapter 1: 结局", Run("click Btn_Continue", "click Chapter2/Btn_Play", "look"));
        Run("click Btn_Close", "click Btn_Return", "click Btn_Save");
        Assert.Contains("text [1]:结局", Look());
        Run("click Btn_Return", "click Btn_Rank");
        InOrder(Look(), "text TOP1", "text Lin Xia", "text Value 10");
    }
}
