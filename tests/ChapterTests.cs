/*
 * Drives chapter play through the Player's text commands and checks what "look" prints, the video
 * player's clock and the saved levels. Each test reaches the menu or chapter 1 through the base
 * class helpers. It then advances simulated time with "wait", so that clip ends, seeks and timed
 * screens happen as they would in play. Clip lengths are read from the copied WebM files, so the
 * asserted time ranges depend on that content.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChapterTests : GameTest
{
    /// <summary>
    /// The player's clock moves by the frame delta only while it is playing and no seek is pending,
    /// so a value read right after a seek is the clamped target itself.
    /// </summary>
    static double VideoTime => VideoController.Instance.videoPlayer.time;

    [Fact]
    public void PlaybackControlsPauseSeekRefuseTheFirstJumpAndLeaveThroughTheExitDialog()
    {
        OpenChapter1();
        Assert.Contains("video c1_intro.webm", Run("wait 1", "look"));
        // Btn_Pause and the space key both toggle playback, so each pair of steps checks that a
        // second press resumes.
        Assert.Contains("stopped", Run("click Btn_Pause", "look"));
        Assert.Contains("playing", Run("click Btn_Pause", "look"));
        Assert.Contains("stopped", Run("key space", "look"));
        Assert.Contains("playing", Run("key space", "look"));

        // Before the choice section has been reached once, q shows the refusal text instead of
        // jumping.
        Assert.Contains("text 首次播放视频无法跳过！", Run("key q", "look"));
        // The 0.1 s wait gives the seek a later frame to complete, because the clock stands still
        // until seekCompleted is raised.
        Run("key right", "wait 0.1");
        Assert.InRange(VideoTime, 3.0, 3.2); // capped where the choices begin: 6 s long, 3 s of choices
        Run("key left", "wait 0.1");
        // The left arrow seeks back to the start; the upper bound of 0.2 leaves room for the 0.1 s
        // of play after the seek completes.
        Assert.InRange(VideoTime, 0, 0.2);
        Run("key q", "wait 0.1"); // the choices were reached once, so now it jumps
        Assert.InRange(VideoTime, 3.0, 3.2);

        // Escape opens the exit dialog; InOrder requires the prompt and then both button labels,
        // in that order.
        InOrder(Run("key escape", "look"), "text Leave this chapter? Unsaved progress is lost.", "text Think again", "text Leave");
        Assert.DoesNotContain("Think again", Run("click Btn_ThinkAgain", "look"));
        // Leave in the reopened dialog drops the chapter and brings back the directory screen.
        Run("key escape", "click Btn_ExitConfirm");
        Assert.NotNull(GameObject.Find("UI_Directory(Clone)"));
    }

    [Fact]
    public void ChoicesLoopUntilClickedThenASingleLinkAndTheJudgeContinue()
    {
        OpenChapter1();
        // At 3.5 s the intro has passed its 3 s mark, so the three choices are listed, followed by
        // a role's name and its starting value 0.
        InOrder(Run("wait 3.5", "look"), "text Go to the café", "text Go home", "text Watch the memory again", "text Lin Xia", "text 0");
        // 3.5 + 3 = 6.5 s would be past the 6 s clip, so a clock between 3 and 4 shows that
        // playback went back into the choices instead of ending.
        Run("wait 3");
        Assert.InRange(VideoTime, 3.0, 4.0); // the choice section replays

        // The first chooser button is the café choice, which raises the role's value to 10, read
        // back through the same "x|" key form that judge nodes use.
        Run("click ChooserButton(Clone)");
        Assert.Contains("video c1_cafe.webm", Look());
        Assert.Equal(10, GameObject.Find("GameManager").GetComponent<GameData>().GetNPCValue("x|林夏"));
        // A second seek before the first completes still ends the clip once.
        Assert.Contains("video c1_good.webm", Run("key right", "key right", "wait 2.5", "look")); // 林夏 > 5 takes 是
        // Seven more seconds run the good clip to its end, which brings up the ending title.
        Assert.Contains("text Ending 1: After school", Run("wait 7", "look"));
    }

    [Fact]
    public void ReplayChoicePlaysInTheSidePlayerWhichHidesWhenDone()
    {
        OpenChapter1();
        string replaying = Run("wait 3.5", "key 3", "look");
        InOrder(replaying, "video c1_intro.webm", "text Go to the café", "text Go home", "video c1_memory.webm", "playing");
        Assert.DoesNotContain("Watch the memory again", replaying);
        // After 3.5 s the memory clip has ended and its player is hidden, yet the remaining
        // choices stay and key 1 still picks the café.
        Assert.DoesNotContain("c1_memory", Run("wait 3.5", "look"));
        Assert.Contains("text Go to the café", Look());
        Assert.Contains("video c1_cafe.webm", Run("key 1", "look"));
    }

    [Fact]
    public void SubtitlesFollowTheClipInTheCurrentLanguageAndF5Reloads()
    {
        OpenMenu();
        // The language is switched to zh in the settings before the chapter starts, so the first
        // subtitle file read is the zh one.
        foreach (var font in Resources.FindObjectsOfTypeAll<Font>()) font.name = "Arial"; // the subtitles' font is not loaded
        Run("click Btn_Setting", "toggle Toggle_zh", "click Btn_Return", "click Btn_NewGame", "click Chapter1/Btn_Play");
        // The first cue shows at 0.5 s and a later cue at 2.5 s, so cues follow the clip's clock.
        Assert.Contains("text 铃声响了。", Run("wait 0.5", "look"));
        Assert.Contains("text 放学后去哪儿？", Run("wait 2", "look"));

        // Blocks split on blank lines; a block without a timing line is skipped; text may span lines.
        File.WriteAllText(Path.Combine(DataPath, "StreamingAssets/Subtitles/zh/c1_intro.srt"),
            "1\n00:00:00,000 --> 00:00:09,000\n第一行\n第二行\n\nbroken block\n\n\n2\n00:00:00,000 --> 00:00:09,000\n没有\n");
        // F5 rereads the file just written over the copy; the first cue's two text lines appear
        // joined by " / ".
        Assert.Contains("text 第一行 / 第二行", Run("key f5", "look"));
    }

    [Fact]
    public void StoryEventOpensThePhoneChatWithBubblesReplyPopupsAndBackResumes()
    {
        // Lin Xia's reply line offers a second option, which ends the chat.
        string chats = Path.Combine(DataPath, "Resources/DialogueData_SO.json"), lines = Path.Combine(DataPath, "StreamingAssets/UI/en/DialogueData_SO.json");
        // Both edits change the per-test copy of the data before the chapter opens, so the game
        // loads the altered chat and line files.
        File.WriteAllText(chats, File.ReadAllText(chats).Replace("\"NextChatID\": \"4\"", "\"NextChatID\": \"4|-1\""));
        File.WriteAllText(lines, File.ReadAllText(lines).Replace("2|Just got home", "2|Just got home#Not yet"));
        OpenChapter1();
        // Key 2 picks going home: the clip stops and the phone opens on the friend list, with each
        // friend's latest line under its name.
        InOrder(Run("wait 3.5", "key 2", "look"), "video c1_home.webm", "stopped",
            "text Chats", "text Lin Xia", "text Are you home yet?", "text Su Qing", "text See you tomorrow!");
        Assert.True(Game.Instance.isChat);

        // The first chat lists its bubbles and then the reply buttons, named by their next line
        // ids and disabled at first.
        InOrder(Run("click FriendItem(Clone)", "look"), "text Lin Xia", "text Are you home yet?", "button ImagePart", "button 4 [disabled]", "button -1 [disabled]");
        Assert.Empty(Resources.FindObjectsOfTypeAll<RenderTexture>()); // the images' resampling released its targets
        Assert.Null(RenderTexture.active);
        // Another chat shows neither the reply buttons nor the queued bubbles of the chat left.
        Assert.DoesNotContain("button 4", Run("click Btn_BackToFriend", "click FriendItem(Clone)#2", "look"));
        // A reply is chosen in the first chat and left before its bubbles finish; the check after
        // it proves those queued bubbles do not appear in the second chat.
        Run("click Btn_BackToFriend", "click FriendItem(Clone)", "wait 2", "click 4", "click Btn_BackToFriend", "click FriendItem(Clone)#2", "wait 2");
        Assert.DoesNotContain("Just got home", Look());
        Run("click Btn_BackToFriend", "click FriendItem(Clone)");

        // Waiting lets the reply buttons enable; after reply 4 only the chosen option's text
        // appears, followed by the picture bubble.
        string replied = Run("wait 2", "click 4", "wait 1", "look");
        InOrder(replied, "button Btn_Continue", "text Just got home", "button ImagePart");
        Assert.DoesNotContain("Not yet", replied);

        // The first picture bubble opens an image viewer; the second plays the chat's own clip,
        // and closing it removes that clip from the screen.
        Assert.Contains("image photo1", Run("click ImagePart", "wait 1", "look"));
        Run("click Btn_Close", "wait 1");
        Assert.Contains("video chat1.webm", Run("click ImagePart#2", "wait 1", "look"));
        Run("click Btn_Close", "wait 1");
        Assert.DoesNotContain("chat1", Look());

        Run("click Btn_BackToFriend", "click FriendItem(Clone)#2", "wait 1", "click Btn_BackToFriend");
        InOrder(Look(), "text Lin Xia", "text Su Qing", "text Don't be late"); // each friend shows its own last line
        // Continue resumes the home clip from where the phone stopped it, 0.1 s into its 5 s, and
        // closes the phone.
        Assert.Contains("video c1_home.webm 0.1/5.0 playing", Run("click Btn_Continue", "look"));
        Assert.False(Game.Instance.isChat);
        Assert.Null(GameObject.Find("UI_Phone(Clone)"));
    }

    [Fact]
    public void NamedSaveRefusesAnEmptyNameAndAsksBeforeOverwriting()
    {
        // A save with an empty name is refused with a message; a named save records the node of
        // the current clip and is written to the save file.
        OpenChapter1();
        Run("wait 1", "click Btn_Save");
        Assert.Contains("text 请输入存档名！", Run("click Btn_SaveConfirm", "look"));
        Run("type SaveName mine", "click Btn_SaveConfirm");
        var saved = Levels.Levels.Single(l => l.saveName == "mine");
        Assert.Equal(Intro, saved.Guid);
        Assert.Contains("\"mine\"", File.ReadAllText(SavePath));

        Run("click Btn_Save", "type SaveName mine", "click Btn_SaveConfirm");
        // Saving under an existing name asks first; Cancel clears the name input, and Overwrite
        // keeps a single entry with that name and resumes playback.
        InOrder(Look(), "text A save with this name exists. Overwrite it?", "text Overwrite", "text Cancel");
        Assert.Contains("input SaveName \"\"", Run("click Btn_OverwriteCancel", "look"));
        Run("type SaveName mine", "click Btn_SaveConfirm", "click Btn_Overwrite");
        Assert.Single(Levels.Levels, l => l.saveName == "mine");
        Assert.Contains("playing", Look());
    }

    [Fact]
    public void AutosavesRotateThroughThreeSlotsPerChapter()
    {
        OpenChapter1();
        // Opening the chapter already stores one entry, an autosave at the first clip's node.
        Assert.Equal(Intro, Levels.Levels.Single().Guid); // the first clip's node
        // Choosing the café and waiting 15 s plays four clips, one autosave each; the slots fill
        // in order 1, 2, 3 and then wrap to 1.
        Run("wait 3.5", "key 1", "wait 15");
        var autosaves = Levels.Levels.Where(l => l.saveName.Contains("Autosave")).ToList();
        Assert.Equal(new[] { "Ch1_Autosave_1", "Ch1_Autosave_2", "Ch1_Autosave_3" }, autosaves.Select(l => l.saveName));
        Assert.Equal(new[] { Chapter1End, Cafe, Judge }, autosaves.Select(l => l.Guid)); // the fourth clip took slot 1 again
        // The third slot was written after the café choice, so its first favour value is 10.
        Assert.Equal(new[] { 10f, 0, 0 }, autosaves[2]._favorabilitiesLts);
    }

    [Fact]
    public void EndingShowsItsImageAndTitleThenReturnUnlocksAndSavesTheNextChapter()
    {
        PlayChapter1ToEnding();
        InOrder(Look(), "image ending1", "button Btn_Return", "text Return", "text Ending 1: After school");
        // The ending is stored as an entry marked isEnding under the name shown in the assertion.
        Assert.True(Levels.Levels.Single(l => l.saveName == "结局").isEnding);

        // Return opens the chapter list with chapter 2 playable and chapter 3 locked, and the new
        // maximum of 2 is written to the save file.
        InOrder(Run("click Btn_Return", "look"), "image 第2章", "button Btn_Play", "image 第3章", "image 锁");
        Assert.Equal(2, ChapterChooser.Instance.MaxChapter);
        Assert.Contains("\"gameChapter\": 2", File.ReadAllText(SavePath));
    }

    [Fact]
    public void ChapterEightSavesTheFinalEndingAndStaysTheLastChapter()
    {
        // Eight ending entries with chapter numbers 0 to 7 unlock chapter 8 as soon as the menu
        // loads them.
        SeedSave(new float[3], Enumerable.Range(0, 8).Select(i => Save("结局", Chapter1End, i, true, i)).ToArray());
        OpenMenu();
        Run("click Btn_NewGame", "click Chapter8/Btn_Play", "wait 3.5");
        Assert.Contains("text Ending 8: The final ending", Look());
        Assert.True(Levels.Levels.Single(l => l.saveName == "大结局").isEnding);

        // Returning after the final ending leaves both the current and the maximum chapter at 8.
        Run("click Btn_Return");
        Assert.Equal(8, ChapterChooser.Instance.CurChapter);
        Assert.Equal(8, ChapterChooser.Instance.MaxChapter);
    }

    [Fact]
    public void DeadEndClipReturnsToTheChapterScreenThirteenSecondsAfterItStarts()
    {
        // One normal save and one chapter 1 ending make chapter 2 playable; key 2 there picks the
        // dead-end clip.
        SeedSave(new float[3], Save("a", Intro, 1, false, 1), Save("结局", Chapter1End, 1, true, 2));
        OpenMenu();
        InOrder(Run("click Btn_NewGame", "click Chapter2/Btn_Play", "look"), "text 去车站", "text 留下");
        Assert.Contains("video c2_dead.webm", Run("key 2", "look"));
        // At 12.5 s the clip's controls are hidden and the chapter screen is not yet back; after
        // 13.1 s it is.
        Assert.DoesNotContain("image 返回", Run("wait 12.5", "look")); // the controls are hidden
        Assert.Null(GameObject.Find("UI_Chapters(Clone)"));
        Run("wait 0.6");
        Assert.NotNull(GameObject.Find("UI_Chapters(Clone)"));
    }
}
