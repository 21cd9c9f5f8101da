/*
 * Checks the opening clip, the main menu, the quit prompt, the chapter chooser and the settings
 * through the Player's commands. It reads both the printed screen and the live components, such as
 * the sound manager, the video player's direct audio, Screen and the language config file in the
 * copied data. Settings changed in one step are checked later in the same test, so step order
 * matters.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void OpeningPlaysItsClipAndTheLocalizedSkipLoadsTheGame()
    {
        Start();
        string opening = Look();
        // The opening scene lists its clip and a localized skip label; skipping loads the
        // directory screen and removes the opening video object.
        Assert.Contains("video KaiChangViode.webm", opening);
        Assert.Contains("text Skip", opening);

        Run("click Btn_Skip");
        Assert.NotNull(GameObject.Find("UI_Directory(Clone)"));
        Assert.Null(GameObject.Find("OpeningVideo"));
    }

    [Fact]
    public void MenuShowsLocalizedButtonsHomeClipWebLinkAndHoverEffects()
    {
        OpenMenu();
        InOrder(Look(), "video HomeVideo.webm", "playing", "text Ranking", "text Saves", "text Settings",
            "text New game", "text Our channel", "text Continue", "text Quit");

        // The link button prints an "open" command with its address instead of opening a browser.
        Assert.Contains("open https://www.douyin.com/user/EXAMPLE_USER_ID", Run("click Btn_URL"));

        var rank = GameObject.Find("Btn_Rank");
        // Hovering for 2 s grows the button to 1.3 and shows the arrow image after it; leaving
        // shrinks it back to 1 and removes the arrow. Scales are compared to three decimal places.
        Run("hover Btn_Rank", "wait 2");
        Assert.Equal(1.3f, rank.transform.localScale.x, 3);
        InOrder(Look(), "image 按钮底", "button Btn_Rank", "image 箭头");
        Run("leave Btn_Rank", "wait 2");
        Assert.Equal(1f, rank.transform.localScale.x, 3);
        Assert.DoesNotContain("箭头", Look());
    }

    [Fact]
    public void QuitPromptIsLocalizedCancelClosesItAndYesQuits()
    {
        OpenMenu();
        Assert.Contains("text Do you really want to quit the game?", Run("click Btn_Quit", "look"));
        Assert.DoesNotContain("quit the game", Run("click Btn_Cancel", "look"));

        // Yes prints a quit line and sets the engine's quit flag.
        Assert.Contains("quit", Run("click Btn_Quit", "click Btn_Yes"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void NewGameOpensChaptersUnlockedByEndingsWithPagingReturnAndSettings()
    {
        // The first archive is never counted: two later endings unlock chapters 1 to 3.
        SeedSave(new float[3], Save("结局", Intro, 1, true, 1), Save("a", Intro, 1, false, 2),
            Save("结局", Chapter1End, 1, true, 3), Save("结局", Chapter1End, 2, true, 4));
        OpenMenu();
        // With the seeded saves, the chooser's maximum is 3: chapter 3 has a play button and
        // chapter 4 shows the lock.
        Run("click Btn_NewGame");
        Assert.Equal(3, ChapterChooser.Instance.MaxChapter);
        InOrder(Look(), "text New game", "image 第3章", "button Btn_Play", "image 第4章", "image 锁", "text Next page");

        // Btn_Next is disabled while the list scrolls; after 1 s the label has turned into the
        // previous-page one and the scroll sits near its right end.
        Run("click Btn_Next");
        Assert.Contains("Btn_Next [disabled]", Look());
        Assert.Contains("text Previous page", Run("wait 1", "look"));
        Assert.True(GameObject.Find("UI_Chapters(Clone)").GetComponent<ChaptersUI>()._Scroll.horizontalNormalizedPosition > 0.9f);
        Assert.Contains("text Next page", Run("click Btn_Next", "wait 1", "look"));

        Assert.Contains("text New game", Run("click Btn_Return", "look"));
        Run("click Btn_NewGame", "click Btn_Setting");
        Assert.NotNull(GameObject.Find("UI_Setting(Clone)"));
    }

    [Fact]
    public void SettingsReachSoundAndVideoSwitchDisplayModeAndLanguageThatPersists()
    {
        OpenMenu();
        // The settings screen starts with English on and zh off, and the version text ends in the
        // language code.
        InOrder(Run("click Btn_Setting", "look"), "text Settings", "text Volume", "text Sound effects",
            "toggle Toggle_en on", "toggle Toggle_zh off", "text Display mode", "text Version 1.0.0.14en", "text Esc: leave");

        // The main toggle turns the sound off, so IsOnMain true means muted; each slider sets the
        // matching volume directly.
        Run("toggle Toggle_Main", "slide Slider_Main 0.4", "slide Slider_Voice 0.5", "slide Slider_BGM 0.3");
        var sound = SoundManager.Instance;
        Assert.True(sound.IsOnMain);
        Assert.Equal(0.5f, sound.soundAudio.volume);
        Assert.Equal(0.3f, sound.bgmAudio.volume);
        Assert.Contains("toggle Toggle_Main off", Run("click Btn_Return", "click Btn_Setting", "look"));
        Assert.True(sound.IsOnMain); // opening the settings again keeps the sound muted

        // Leaving full screen shows the window-mode image and clears Screen.fullScreen.
        Assert.Contains("image 窗口模式", Run("toggle Toggle_FullScreen", "look"));
        Assert.False(Screen.fullScreen);

        InOrder(Run("toggle Toggle_zh", "look"), "text 设置", "text 音量调节", "toggle Toggle_en off", "toggle Toggle_zh on", "text Esc：退出");
        // The chosen language is written to the config file in the data copy, so it survives the
        // return to the menu at the end.
        Assert.Contains("\"current\": \"zh\"", File.ReadAllText(Path.Combine(DataPath, "StreamingAssets/UI/config.json")));

        Run("click Btn_Return", "click Btn_NewGame", "click Chapter1/Btn_Play", "wait 0.5");
        var video = VideoController.Instance.videoPlayer;
        // The main slider's 0.4 and the muted state carry over to the chapter's video player track
        // 0, which would otherwise read volume 1 and not muted.
        Assert.Equal(0.4f, video.GetDirectAudioVolume(0));
        Assert.True(video.GetDirectAudioMute(0));

        OpenMenu();
        Assert.Contains("text 新游戏", Look());
    }

    [Fact]
    public void CharacterArchiveReturnsToTheMenu()
    {
        OpenMenu();
        Assert.Contains("image 角色档案", Run("click Btn_Info", "look"));
        Assert.Contains("text New game", Run("click Btn_Return", "look"));
    }

    [Fact]
    public void LoadingOverlayOpensTheMenuAfterOneSecond()
    {
        OpenChapter1();
        // The loading overlay shows at once, and after about 1 s it replaces the chapter with the
        // directory screen.
        UIController.Instance.ShowLoading(true);
        Assert.Contains("image 加载背景", Run("wait 0.5", "look"));
        Assert.Null(GameObject.Find("UI_Directory(Clone)"));
        Run("wait 0.6");
        Assert.NotNull(GameObject.Find("UI_Directory(Clone)"));
        Assert.Null(GameObject.Find("UI_Video(Clone)"));
    }
}
