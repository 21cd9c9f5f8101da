/*
 * Drives story video playback in a Unity scene: it plays a node's clip from
 * StreamingAssets/Videos, handles keyboard and mouse controls, and shows or hides the control
 * buttons and cursor based on mouse activity. Near the end of each clip, Update builds choice
 * buttons from the current chapter's links to the current node. The loop-point handler then either
 * auto-advances (one link), ends the story (no links), or rewinds a short segment while the player
 * chooses. Seeks detach the loop-point handler, which is reattached only when the seek completes.
 * State flows through currentVideoState, chooserCounter, defaultChoice, defaultVideo and _Guid,
 * shared between Update and the event handlers.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using System;
using System.Linq;
using System.IO;

/// <summary>
/// Derives from Singleton&lt;VideoController&gt;, so other code reaches this component through
/// Instance.
/// </summary>
public class VideoController : Singleton<VideoController>
{

    [SerializeField]
    public VideoPlayer videoPlayer;
    [SerializeField]
    VideoPlayer resPlayer;
    [SerializeField]
    GameObject resGo;
    /// <summary>
    /// Shows short messages such as the empty save name and the skip refusal.
    /// </summary>
    public TipsWnd _Tips;
    public GameObject chooserPanel;
    public VideoChooser videoChooser;

    [SerializeField]
    public Canvas ButtonContainer;
    [SerializeField]
    Button Btn_backToMain;
    [SerializeField]
    public Button Btn_Pause;
    [SerializeField]
    Button Btn_JumpToFinal;
    [SerializeField]
    Button Btn_FullScreen;
    /// <summary>
    /// Gates the auto-hide in Update and the early exits in SetVideoButtonsActive.
    /// </summary>
    VIDEOSTATE currentVideoState;
    /// <summary>
    /// Port name of the last link matched in Update, replayed automatically by OnLoopPointReached
    /// when exactly one link exists.
    /// </summary>
    string defaultChoice = string.Empty;
    /// <summary>
    /// Compared against the literal "null" in OnLoopPointReached to skip playback for a link whose
    /// target has no clip.
    /// </summary>
    public string defaultVideo = string.Empty;

    /// <summary>
    /// Starts at -1 so the first autosave always counts as a new chapter and uses slot 1.
    /// </summary>
    int lastSavedChapter = -1;
    /// <summary>
    /// Handle of the running show/hide coroutine, kept so each new request can stop the previous
    /// one.
    /// </summary>
    Coroutine buttonShowCounter;

    private void Start()
    {
        // Attaches a SubtitleInjector to this GameObject at startup.
        gameObject.AddComponent<SubtitleInjector>();
        // Controls are shown at start only while the current chapter is below the maximum,
        // matching the PLAYING rule in SetVideoState.
        if (ChapterChooser.Instance.CurChapter < ChapterChooser.Instance.MaxChapter)
        {
            ShowVideoControllerButtons();
        }
        
    }



    // mouse movement detection
    Vector3 lastMousePosition;
    float lastMouseMoveTime;
    const float HIDE_TIMEOUT = 1f; // hide controls after 1s mouse inactivity

    private void Update()
    {
        // Any mouse movement records the time and shows the controls again; the timeout below is
        // measured from this time.
        if (Input.mousePosition != lastMousePosition)
        {
            lastMousePosition = Input.mousePosition;
            lastMouseMoveTime = Time.time;
            ShowVideoControllerButtons();
        }

        // While the video plays, every frame after one idle second restarts the hide coroutine, so
        // the controls stay hidden until the mouse moves.
        if (currentVideoState == VIDEOSTATE.PLAYING
        && Time.time - lastMouseMoveTime > HIDE_TIMEOUT)
        {
            if (buttonShowCounter != null) StopCoroutine(buttonShowCounter);
            buttonShowCounter = StartCoroutine(SetVideoButtonsActive(false));
        }

        // Keyboard shortcuts and the choice check below need a loaded clip with a known length.
        if (videoPlayer == null || videoPlayer.length <= 0) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickBackToMain();
        }

        // Seeking is blocked while chatting or while the exit dialog is open.
        if (Input.GetKeyDown(KeyCode.LeftArrow) && !Game.Instance.isChat&&!_exitGo.activeSelf)
        {
            OnClickPrevious();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) && !Game.Instance.isChat && !_exitGo.activeSelf)
        {
            OnClickNext();
        }

        if (Input.GetKeyDown(KeyCode.Q) && !_exitGo.activeSelf)
        {
            OnClickJumpFinal();
        }

        if (Input.GetKeyDown(KeyCode.Space) && !_exitGo.activeSelf)
        {
            OnBlankPause();
        }

        // The jump-to-final button is visible only while the pause button is in its paused
        // (isSpace) state.
        Btn_JumpToFinal.gameObject.SetActive(isSpace);

        // The choice window starts LoopingTime seconds before the end. For example, with length
        // 120 and LoopingTime 5, the check fires from 115 on. Buttons are rebuilt here each frame
        // until the panel opens, and with one or zero links the panel never opens.
        if (!chooserPanel.activeSelf && videoPlayer.time >= videoPlayer.length - Game.Instance.currentNode.LoopingTime)
        {
            videoChooser.ClearChooserButtons();
            _saveBtnGo.SetActive(true);
            chooserCounter = 0;
            // Only links whose base is the current node count. defaultVideo, defaultChoice and
            // _Guid end up holding the last matching link.
            if (Game.Instance.currentChapter.NodeLinks.Count > 0)
            {
                foreach (var link in Game.Instance.currentChapter.NodeLinks)
                {
                    if (link.BaseNodeGuid != Game.Instance.currentNode.Guid)
                        continue;

                    Game.Instance.currentNode.isPlayOwer = true;
                    defaultVideo = Game.Instance.TryGetStoryNodeDataByGUID(link.TargetNodeGuid).VideoName;
                    defaultChoice = link.PortName;
                    string text = LocalizationManager.Instance.GetChoiceText(link.BaseNodeGuid, link.TargetNodeGuid);
                    _Guid = link.TargetNodeGuid;
                    // Each button's callback uses its own loop variable, so clicking plays that
                    // link's target and not the last one.
                    videoChooser.AddChooserButton(text, () =>
                    {
                        Debug.Log("做出选择:" + link.PortName + "---------");
                        Btn_Pause.gameObject.SetActive(true);
                        isSelectVideo = false;
                        Game.Instance.SetCurStoryByChoice(link.PortName, "");
                        string targetVideo = Game.Instance.TryGetStoryNodeDataByGUID(link.TargetNodeGuid).VideoName;
                        // For a Reselect node, the target plays in the separate resPlayer and the
                        // method returns. The main player, curGuid and the chooser panel are left
                        // unchanged.
                        if (Game.Instance.currentNode.Reselect == "yes")
                        {
                            Debug.Log("应该打开新的界面播放此视频：" + targetVideo);
                            resGo.SetActive(true);
                            string url;
                            // In mixed mode, a name that already has an extension is used as is
                            // and any other gets .webm. Otherwise the configured extension is
                            // appended.
                            if (_mixed)
                            {
                                url = Path.Combine(Application.streamingAssetsPath, "Videos",
                                    targetVideo.Contains('.') ? targetVideo : targetVideo + ".webm");
                            }
                            else
                            {
                                url = Path.Combine(Application.streamingAssetsPath, "Videos",
                                    targetVideo + (_Mp4 ? ".mp4" : ".webm"));
                            }

                            resPlayer.url = url;
                            resPlayer.Play();
                            return;
                        }

                        // curGuid is updated before PlayVideo, which autosaves under _Guid.
                        Singleton<SaveLoadManager>.Instance.curGuid = link.TargetNodeGuid;
                        PlayVideo(link.TargetNodeGuid, targetVideo);
                        Game.Instance.DisposeStoryEvents();
                        chooserPanel.SetActive(false);
                        Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE, 0);
                    });

                    chooserCounter++;
                }
            }

            // With a single link no panel is shown; OnLoopPointReached plays that link
            // automatically when the clip ends.
            if (chooserCounter <= 1) return;

            SetVideoState(VIDEOSTATE.CHOOSING);
            chooserPanel.SetActive(true);
        }
    }


    /// <summary>
    /// Builds the file name from the format flags, plays it, applies SoundManager volume,
    /// autosaves, and sets PLAYING. For example, "Intro" with _Mp4 becomes "Intro.mp4". The loop
    /// handler is removed first so it is attached exactly once.
    /// </summary>
    public void PlayVideo(string guid, string videoName, bool res = false)
    {
        _Guid = guid;
        _resMode = res;
        videoPlayer.loopPointReached -= OnLoopPointReached;
        if (_mixed)
        {
            if (!videoName.Contains('.'))
            {
                videoName += ".webm";
            }
        }
        else
        {
            // Outside mixed mode, a name that already carries the expected extension is treated as
            // having no next clip, and nothing plays.
            if (videoName.Contains(_Mp4 ? ".mp4" : ".webm"))
            {
                Debug.Log("没有下一个视频文件" + videoName);
                return;
            }

            videoName += _Mp4 ? ".mp4" : ".webm";
        }
        videoPlayer.url = Path.Combine(Application.streamingAssetsPath, "Videos", videoName);
        videoPlayer.Play();
        SetVideoVolume(Singleton<SoundManager>.Instance.VolumeMain, Singleton<SoundManager>.Instance.IsOnMain);

        videoPlayer.loopPointReached += OnLoopPointReached;

        // Runs after _Guid is assigned above, because the autosave stores that guid.
        TriggerAutosave();
        SetVideoState(VIDEOSTATE.PLAYING);
    }

    /// <summary>
    /// Toggles the exit dialog. Opening it pauses through OnBlankPause, and closing it resumes only
    /// if it is still paused.
    /// </summary>
    public void OnClickBackToMain()
    {
        if (_exitGo.activeSelf)
        {
            if (isPause)
                OnBlankPause();
            _exitGo.SetActive(false);
        }
        else
        {
            if (!isPause)
                OnBlankPause();
            _exitGo.SetActive(true);

            var localizationMgr = LocalizationManager.Instance;
            foreach (var text in _exitGo.GetComponentsInChildren<Text>(true))
            {
                Debug.Log($"Found text: {text.text}");
                var localizedText = localizationMgr.GetLocalizedString(text.text);

                // Keeps the current label when the lookup result contains "MISSING".
                if (!localizedText.Contains("MISSING"))
                { // Only replace if translation exists

                    text.text = localizedText;
                }
            }
        }



    }

    /// <summary>
    /// Closes the exit dialog without resuming. Pause state stays as OnClickBackToMain left it.
    /// </summary>
    public void OnZaiXiangxiang()
    {
        _exitGo.SetActive(false);
    }

    public void OnQuedingtuichu()
    {
        _exitGo.SetActive(false);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        // The hide coroutine runs to completion inside StartCoroutine because it never yields a
        // value. It must run before the state becomes NONE, which would make it exit early.
        if (buttonShowCounter != null) StopCoroutine(buttonShowCounter);
        buttonShowCounter = StartCoroutine(SetVideoButtonsActive(false));
        SetVideoState(VIDEOSTATE.NONE);
        if (_resMode)
        {
            UIController.Instance.OpenUI(UIType.Directory, "", false);
        }
        else
        {
            UIController.Instance.OpenUI(UIType.Directory, "", false);
        }
    }

    public GameObject _saveBtnGo;
    public GameObject _saveTitleGo;
    public InputField _saveInputField;        
    public GameObject _duplicationGo;
    public GameObject _exitGo;

    /// <summary>
    /// Opens the save panel paused and localizes its labels. The static Text fields are found by
    /// their original Chinese labels only while still null. This matters because the labels are
    /// overwritten with localized text, so later calls could no longer match them.
    /// </summary>
    public void SaveLevelData()
    {
        _saveTitleGo.SetActive(true);
        videoPlayer.Pause();
        SetVideoState(VIDEOSTATE.PAUSED);

        Text[] allTexts = _saveTitleGo.GetComponentsInChildren<Text>(true);
        for (int i = 0; i < allTexts.Length; i++)
        {
            if (allTexts[i].text == "请输入存档名" && _video_save_message == null)
                _video_save_message = allTexts[i];
            if (allTexts[i].text == "保存" && _video_save_save == null)
                _video_save_save = allTexts[i];
            if (allTexts[i].text == "取消" && _video_save_cancel == null)
                _video_save_cancel = allTexts[i];
            // The panel has two "取消" labels; the second distinct one becomes _video_save_cancel2.
            if (allTexts[i].text == "取消" && _video_save_cancel2 == null && allTexts[i] != _video_save_cancel)
                _video_save_cancel2 = allTexts[i];
            if (allTexts[i].text == "覆盖" && _video_save_overwrite == null)
                _video_save_overwrite = allTexts[i];
            if (allTexts[i].text == "发现重名存档，是否覆盖以前的存档？" && _video_save_overwrite_message == null)
                _video_save_overwrite_message = allTexts[i];
        }

        var localizationMgr = LocalizationManager.Instance;
        _video_save_message.text = localizationMgr.GetLocalizedString("video_save_message");
        _video_save_save.text = localizationMgr.GetLocalizedString("video_save_save");
        _video_save_cancel.text = localizationMgr.GetLocalizedString("video_save_cancel");
        _video_save_cancel2.text = localizationMgr.GetLocalizedString("video_save_cancel");
        _video_save_overwrite.text = localizationMgr.GetLocalizedString("video_save_overwrite");
        _video_save_overwrite_message.text = localizationMgr.GetLocalizedString("video_save_overwrite_message");
    }

    public void OnClickPlay()
    {

        Btn_Pause.gameObject.SetActive(true);
        isSpace = false;
        videoPlayer.Play();
        SetVideoState(VIDEOSTATE.PLAYING);
        Debug.Log("Play");

    }


    /// <summary>
    /// Space-bar pause toggles isPause, separate from the pause button's isSpace flag. Resuming
    /// resets the idle timer so the controls do not hide at once.
    /// </summary>
    public void OnBlankPause()
    {
        isPause = !isPause;
        if (isPause)
        {
            videoPlayer.Pause();
            SetVideoState(VIDEOSTATE.PAUSED);
            ShowVideoControllerButtons();
            Debug.Log("[VideoController] Paused");
        }
        else
        {
            lastMousePosition = Input.mousePosition;
            lastMouseMoveTime = Time.time;
            ShowVideoControllerButtons();
            Debug.Log("[VideoController] Playing");
            SetVideoState(VIDEOSTATE.PLAYING);
            videoPlayer.Play();
        }
    }

    /// <summary>
    /// Toggles isSpace and swaps the button sprite. isSpace also decides whether the jump-to-final
    /// button is shown in Update.
    /// </summary>
    public void OnClickPause()
    {
        isSpace = !isSpace;
        if (isSpace)
        {
            videoPlayer.Pause();

            Btn_Pause.transform.GetComponent<Image>().sprite = _PlaySprite;
            SetVideoState(VIDEOSTATE.PAUSED);
        }
        else
        {
            Btn_Pause.transform.GetComponent<Image>().sprite = _StopSprite;
            videoPlayer.Play();
            SetVideoState(VIDEOSTATE.PLAYING);
        }

    }

    /// <summary>
    /// Seeks forward but never past the choice window's start. For example, with length 120,
    /// LoopingTime 5 and time 112, the target is min(115, 112 + VIDEO_JUMP_SECONDS).
    /// </summary>
    public void OnClickNext()
    {
        // The loop handler is detached during the seek and reattached by
        // SeekCompletedEventHandler.
        videoPlayer.loopPointReached -= OnLoopPointReached;
        double targetTime = videoPlayer.time;
        targetTime = System.Math.Min(videoPlayer.length - Game.Instance.currentNode.LoopingTime, targetTime + GameData.VIDEO_JUMP_SECONDS);
        PlayVideoByTime(targetTime);
        SetVideoState(VIDEOSTATE.PLAYING);
    }

    public void OnClickPrevious()
    {
        videoPlayer.loopPointReached -= OnLoopPointReached;
        double targetTime = videoPlayer.time;
        // Clamped at 0 so seeking back near the start lands on the first frame.
        targetTime = System.Math.Max(0, targetTime - GameData.VIDEO_JUMP_SECONDS);
        PlayVideoByTime(targetTime);
        SetVideoState(VIDEOSTATE.PLAYING);
        Debug.Log("Previous");
    }

    public void OnClickJumpFinal()
    {
        // Skipping is allowed once the node has played to its choice point (isPlayOwer). In GM
        // mode it is also allowed when no selection is pending and no chat is open.
        if (Game.Instance.currentNode.isPlayOwer == true || (_GmMode == true && isSelectVideo == false && Game.Instance.isChat == false))
        {
            isSpace = false;
            videoPlayer.loopPointReached -= OnLoopPointReached;
            // Lands exactly where Update's choice check fires, so the choices build on the next
            // frame.
            double targetTime = videoPlayer.length - Game.Instance.currentNode.LoopingTime;
            Btn_Pause.transform.GetComponent<Image>().sprite = _StopSprite;
            PlayVideoByTime(targetTime);
        }
        else
        {
            _Tips.AddTips("首次播放视频无法跳过！");
        }

    }

    public void OnClickVideo()
    {
        Debug.Log("OnClickVideo");
        ShowVideoControllerButtons();
    }

    /// <summary>
    /// Records the state and adjusts controls. PLAYING shows the buttons only below the maximum
    /// chapter, CHOOSING requests a hide, and PAUSED changes nothing beyond the stored state.
    /// </summary>
    public void SetVideoState(VIDEOSTATE state)
    {
        currentVideoState = state;

        switch (state)
        {
            case VIDEOSTATE.NONE:
                Cursor.visible = true;
                StartCoroutine(SetVideoButtonsActive(false));
                break;

            case VIDEOSTATE.PLAYING:
                if (ChapterChooser.Instance.CurChapter < ChapterChooser.Instance.MaxChapter)
                    ShowVideoControllerButtons();
                break;

            case VIDEOSTATE.CHOOSING:
                StartCoroutine(SetVideoButtonsActive(false));
                break;
            case VIDEOSTATE.PAUSED:

                break;

            default:
                break;

        }
    }
    public void OnCloseSaveUI()
    {
        _saveTitleGo.SetActive(false);
        videoPlayer.Play();
        SetVideoState(VIDEOSTATE.PLAYING);
    }
    /// <summary>
    /// An empty name shows a tip. A name matching any existing level's saveName opens the overwrite
    /// dialog; otherwise it saves to curGuid, closes the panel and resumes.
    /// </summary>
    public void OnSaveButtonClick()
    {
        if (_saveInputField.text == "")
        {
            _Tips.AddTips("请输入存档名！");
            return;
        }

        bool isSame = false;
        for (int i = 0; i < ChapterChooser.Instance._LevelData.Levels.Count; i++)
        {
            if (ChapterChooser.Instance._LevelData.Levels[i].saveName == _saveInputField.text)
            {
                isSame = true;
            }
        }
        if (isSame)
        {
            _duplicationGo.SetActive(true);

        }
        else
        {
            Singleton<SaveLoadManager>.Instance.SaveLevel(Singleton<SaveLoadManager>.Instance.curGuid, _saveInputField.text, ChapterChooser.Instance.isNew, false);
            _saveTitleGo.SetActive(false);
            videoPlayer.Play();
            SetVideoState(VIDEOSTATE.PLAYING);
            _saveInputField.text = "";
        }
    }

    /// <summary>
    /// Confirms the overwrite by saving under the same name, then closes both dialogs and resumes.
    /// </summary>
    public void OnShowDuplicationButtonClick()
    {
        Singleton<SaveLoadManager>.Instance.SaveLevel(Singleton<SaveLoadManager>.Instance.curGuid, _saveInputField.text, ChapterChooser.Instance.isNew, false);
        _duplicationGo.SetActive(false);
        _saveTitleGo.SetActive(false);
        videoPlayer.Play();
        SetVideoState(VIDEOSTATE.PLAYING);
    }

    /// <summary>
    /// Clears the name and returns to the still-open, paused save panel.
    /// </summary>
    public void OnCloseDuplicationButtonClick()
    {
        _saveInputField.text = "";
        _duplicationGo.SetActive(false);
    }

    /// <summary>
    /// Activates video control buttons.
    /// </summary>
    void ShowVideoControllerButtons()
    {
        if (buttonShowCounter != null)
            StopCoroutine(buttonShowCounter);

        buttonShowCounter = StartCoroutine(
            SetVideoButtonsActive(true, true));
    }

    /// <summary>
    /// Contains no yield return, so it finishes within the StartCoroutine call. Hiding is ignored
    /// while choosing so the choice UI keeps the cursor, and nothing changes in NONE.
    /// </summary>
    IEnumerator SetVideoButtonsActive(bool show, bool jumpButtons = false)
    {
        if (!show && currentVideoState == VIDEOSTATE.CHOOSING) yield break;
        if (currentVideoState == VIDEOSTATE.NONE) yield break;

        Cursor.visible = show;

            if (_saveBtnGo != null)
                _saveBtnGo.gameObject.SetActive(show);
            if (Btn_backToMain != null)
                Btn_backToMain.gameObject.SetActive(show);

            if (Btn_Pause != null)
            {
                Btn_Pause.gameObject.SetActive(show);
                // The sprite follows isSpace so the icon matches the button-driven pause state.
                Btn_Pause.transform.GetComponent<Image>().sprite = isSpace ? _PlaySprite : _StopSprite;
            }

    }



    /// <summary>
    /// Number of outgoing links for the current node, counted in Update and read when the clip
    /// ends.
    /// </summary>
    int chooserCounter;
    /// <summary>
    /// A one-shot handler, since it detaches itself. One link auto-plays the default choice, zero
    /// links treats the node as an ending, and more links rewind to keep looping the tail while the
    /// panel is open.
    /// </summary>
    void OnLoopPointReached(VideoPlayer player)
    {
        videoPlayer.loopPointReached -= OnLoopPointReached;

        Debug.Log(chooserCounter);
        switch (chooserCounter)
        {
            case 1:
                // Returning here also skips the reset of defaultChoice and defaultVideo at the
                // bottom.
                if (defaultChoice == "")
                {
                    return;
                }

                Debug.Log("顺序播放 " + defaultChoice + "  " + defaultVideo + _Guid);
                Singleton<SaveLoadManager>.Instance.curGuid = _Guid;
                _saveBtnGo.SetActive(true);
                Game.Instance.SetCurStoryByChoice(defaultChoice, "");
                if (defaultVideo != "null")
                {
                    PlayVideo(_Guid, defaultVideo);
                }
                Game.Instance.DisposeStoryEvents();
                break;

            // No outgoing link means an ending. The last level saves under a separate ending name and
            // keeps the save button state.
            case 0:
                SetVideoState(VIDEOSTATE.NONE);

                // The final chapter saves under "大结局" and leaves the save button as it is. Other
                // chapters save under "结局" and hide it. Both save only when the node has Over
                // text, which is passed to the End UI.
                if (Singleton<SaveLoadManager>.Instance.currentLevel == GameData.CHAPTER_COUNT)
                {
                    if (Game.Instance.currentNode.Over != "")
                    {
                        videoPlayer.Pause();
                        Singleton<SaveLoadManager>.Instance.SaveLevel(Singleton<SaveLoadManager>.Instance.curGuid, "大结局", true, true);
                        UIController.Instance.OpenUI(UIType.End, Game.Instance.currentNode.Over, false);
                    }
                }
                else
                {
                    if (Game.Instance.currentNode.Over != "")
                    {
                        videoPlayer.Pause();
                        Singleton<SaveLoadManager>.Instance.SaveLevel(Singleton<SaveLoadManager>.Instance.curGuid, "结局", true, true);
                        UIController.Instance.OpenUI(UIType.End, Game.Instance.currentNode.Over, false);
                    }

                    _saveBtnGo.SetActive(false);
                }

                videoPlayer.Pause();
                break;
            default:
                // Steps back LoopingTime from the end to replay the choice window. For example, at
                // time 120 with LoopingTime 5, playback seeks to 115, and the handler is
                // reattached after the seek.
                var targetTime = player.time - Game.Instance.currentNode.LoopingTime;
                PlayVideoByTime(targetTime);
                break;
        }
        defaultChoice = string.Empty;
        defaultVideo = string.Empty;
    }

    /// <summary>
    /// Setting time starts an asynchronous seek. The remove-then-add pair keeps a single completion
    /// handler however many seeks are requested.
    /// </summary>
    void PlayVideoByTime(double time)
    {
        videoPlayer.time = time;
        // Playback resumes and the loop handler is reattached only in the seek-completed handler,
        // which is attached once however many seeks are pending.
        videoPlayer.seekCompleted -= SeekCompletedEventHandler;
        videoPlayer.seekCompleted += SeekCompletedEventHandler;
    }

    /// <summary>
    /// One-shot: removes itself, resumes playback, and restores the loop-point handler detached by
    /// the caller.
    /// </summary>
    private void SeekCompletedEventHandler(VideoPlayer vp)
    {
        videoPlayer.seekCompleted -= SeekCompletedEventHandler;
        videoPlayer.Play();
        videoPlayer.loopPointReached += OnLoopPointReached;
    }

    /// <summary>
    /// Clip length in whole seconds, rounded half up. For example, 295 frames at 30 fps gives 9.83
    /// + 0.5, which truncates to 10.
    /// </summary>
    int GetTime()
    {
        Debug.LogFormat("{0}--{1}", videoPlayer.frameCount, videoPlayer.frameRate);
        return (int)(videoPlayer.frameCount / videoPlayer.frameRate + 0.5f);
    }



    /// <summary>
    /// Target node guid used by autosave and by the single-link auto-advance.
    /// </summary>
    string _Guid;

    /// <summary>
    /// Applies mute and volume to audio track 0 only, with isOn passed as the mute flag.
    /// </summary>
    public void SetVideoVolume(float vol = 0.7f, bool isOn = false)
    {
        videoPlayer.SetDirectAudioMute(0, isOn);
        videoPlayer.SetDirectAudioVolume(0, vol);
    }


    /// <summary>
    /// Set by PlayVideo's optional res argument.
    /// </summary>
    bool _resMode;
    [Header("是否启用GM模式")]
    public bool _GmMode;
    [Header("是否启用MP4模式,不勾选就默认使用webm")]
    public bool _Mp4;
    [Header("启用MP4、webm混播功能")]
    public bool _mixed;
    int autosaveIndex = 0;
    bool isSpace;
    [HideInInspector]
    public bool isSelect;
    bool isPause = false;
    [HideInInspector]
    public bool isSelectVideo = false;

    public Sprite _StopSprite;
    public Sprite _PlaySprite;

    /// <summary>
    /// Rotates three autosave slots per chapter. A new chapter restarts at slot 1; otherwise the
    /// slots cycle 1, 2, 3, 1. For example, chapter 2's fourth clip saves as "Ch2_Autosave_1".
    /// </summary>
    void TriggerAutosave()
    {
        int chapter = ChapterChooser.Instance.CurChapter;
        if (chapter != lastSavedChapter)
        {
            autosaveIndex = 1;
            lastSavedChapter = chapter;
        }
        else
        {
            autosaveIndex = (autosaveIndex % 3) + 1;
        }

        string saveName = $"Ch{chapter}_Autosave_{autosaveIndex}";
        Singleton<SaveLoadManager>.Instance.AutoSaveLevel(_Guid, saveName, ChapterChooser.Instance.isNew, false);
    }

    #region Localized texts
    /// <summary>
    /// Static, so the cached save-panel labels are shared by all instances and survive reloads of
    /// this component.
    /// </summary>
    private static Text _video_save_message;
    private static Text _video_save_save;
    private static Text _video_save_cancel;
    private static Text _video_save_overwrite;
    private static Text _video_save_overwrite_message;
    private static Text _video_save_cancel2;
    #endregion
}
