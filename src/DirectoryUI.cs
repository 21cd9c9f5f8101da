/*
 * Runs the main menu. Awake binds each button to open a screen through UIController and play the
 * click sound, and starts the menu video from StreamingAssets. New game and continue both load the
 * save, unlock as many chapters as UnlockLevel counts, and open the chapter screen; new game then
 * zeroes every favorability in memory. Button labels are localized by ReplaceMenuText, which runs
 * on enable and every frame. It only does work when the current language string differs from the
 * static lastLanguageSet.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class DirectoryUI : MonoBehaviour
{
    [SerializeField] private Button rankBtn;  //排行榜
    [SerializeField] private Button saveBtn;  //存档
    [SerializeField] private Button infoBtn;  //人物信息
    [SerializeField] private Button settingBtn;  //设置
    [SerializeField] private Button newGameBtn;  //新游戏
    [SerializeField] private Button goOnGameBtn;  //继续游戏
    [SerializeField] private Button quitGameBtn;  //退出游戏

    /// <summary>
    /// The click sound plays on this inspector-assigned manager, while the clip index VOICE is read
    /// from the singleton instance.
    /// </summary>
    public SoundManager _SoundManager;

    public VideoPlayer _VideoPlayer;

    /// <summary>
    /// Relative to StreamingAssets; backslashes are turned into forward slashes before it is joined
    /// into the player URL.
    /// </summary>
    public string URL = "ChatVideos/HomeVideo.webm";

    void Awake()
    {
        rankBtn.onClick.AddListener(() =>
        {
            UIController.Instance.OpenUI(UIType.Rank);
            _SoundManager.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

        });

        saveBtn.onClick.AddListener(OnSaveClick);

        infoBtn.onClick.AddListener(() =>
        {
            UIController.Instance.OpenUI(UIType.CharacterInfo);
            _SoundManager.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

        });

        settingBtn.onClick.AddListener(() =>
        {
            UIController.Instance.OpenUI(UIType.Setting);
            _SoundManager.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

        });

        #region VideoPlayer播放目录视频
        // Falls back to a scene lookup by object name when the inspector left the player
        // unassigned.
        if (_VideoPlayer == null)
        {
            _VideoPlayer = GameObject.Find("Img_Frame").GetComponent<VideoPlayer>();
        }
            //播放器来源类型：加载url
            _VideoPlayer.source = VideoSource.Url;
            //视频路径：保存在StreamingAssets目录中
            _VideoPlayer.url = Application.streamingAssetsPath + "/" + URL.Replace("\\", "/");
            //播放
            _VideoPlayer.Play();
        #endregion

        newGameBtn.onClick.AddListener(OnNewGameClick);
        goOnGameBtn.onClick.AddListener(OnGoOnGameClick);
        quitGameBtn.onClick.AddListener(() =>
        {
            UIController.Instance.ShowAbort("确定要退出游戏吗？", null, Application.Quit);
            _SoundManager.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

        });
    }
    private void Update()
    {
        ReplaceMenuText();
    }
    private void OnDestroy()
    {
        rankBtn.onClick.RemoveAllListeners();
        saveBtn.onClick.RemoveAllListeners();
        infoBtn.onClick.RemoveAllListeners();
        settingBtn.onClick.RemoveAllListeners();
        newGameBtn.onClick.RemoveAllListeners();
        quitGameBtn.onClick.RemoveAllListeners();
        // The field is static and shared by every menu instance, so clearing it makes the next
        // menu relabel its buttons on its first ReplaceMenuText call.
        lastLanguageSet = null;

    }

    private void OnSaveClick()
    {
        UIController.Instance.OpenUI(UIType.Save);
        _SoundManager.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

    }
    public void OnNewGameClick()
    {
        // The save must be loaded first, because UnlockLevel reads the loaded level list.
        Singleton<SaveLoadManager>.Instance.Load();

        //初始化章节选择界面
        ChapterChooser.Instance.UnlockLevel(UnlockLevel());
        //打开章节选择界面
        UIController.Instance.OpenUI(UIType.Chapter);

        // 新游戏时重置纯洁值，不加载存档中的纯洁值
        _SoundManager.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

        // Runs after Load, so the zeroed values replace the ones just read from the save in
        // memory.
        for (int i = 0; i < Singleton<SaveLoadManager>.Instance._levelData.Favorabilities.Count; i++)
        {
            Singleton<SaveLoadManager>.Instance._levelData.Favorabilities[i].favorabilityData = 0;
        }
    }


    private void OnGoOnGameClick()
    {
        Singleton<SaveLoadManager>.Instance.Load();
        ChapterChooser.Instance.UnlockLevel(UnlockLevel());
        UIController.Instance.OpenUI(UIType.Chapter, "", true);

        _SoundManager.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

        // （无需操作 - 纯洁值已经从存档中加载）
    }
    /// <summary>
    /// Level 0 is always counted as unlocked, and each later level flagged isEnding adds one. For
    /// example, five levels with isEnding on indices 2 and 4 return 3.
    /// </summary>
    private int UnlockLevel()
    {
        int count = 1;
        for (int i = 1; i < Singleton<SaveLoadManager>.Instance._levelData.Levels.Count; i++)
        {
            if (Singleton<SaveLoadManager>.Instance._levelData.Levels[i].isEnding == true)
            {
                count++;
            }
        }
        return count;
    }

    private void OnEnable()
    {
        // Restores full background-music volume every time the menu becomes active.
        _SoundManager.bgmAudio.volume = 1;
        ReplaceMenuText();
    }

    public void OnOpenURL()
    {
        Application.OpenURL("https://www.douyin.com/user/EXAMPLE_USER_ID");
    }

    public void ReplaceMenuText()
    {
        LocalizationManager LocManager = LocalizationManager.Instance;

        // Every-frame calls from Update return here until the language string changes.
        if (lastLanguageSet == LocManager.getCurrentLanguageString())
        {
            return;
        }

        // Setup buttons
        LocManager.SetupButton(rankBtn, "menu_rank", 42, Color.black);
        LocManager.SetupButton(saveBtn, "menu_save", 42, Color.black);
        LocManager.SetupButton(settingBtn, "menu_settings", 42, Color.black);
        // The extra button is looked up again on each relabel pass.
        webURLBtn = HandleUnnamedButton();
        if (webURLBtn != null)
        {
            LocManager.SetupButton(webURLBtn, "menu_url", 42, Color.black);
        }

        LocManager.SetupButton(newGameBtn, "menu_new", 34, Color.black);
        LocManager.SetupButton(quitGameBtn, "menu_quit", 34, Color.red);
        LocManager.SetupButton(goOnGameBtn, "menu_continue", 34, Color.black);

        // Setup sizes
        rankBtn.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 50);
        saveBtn.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 50);
        settingBtn.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 50);
        webURLBtn.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 50);

        // Stored only after all buttons are set up, so one language change causes exactly one full
        // pass.
        lastLanguageSet = LocManager.getCurrentLanguageString();
    }

    private Button webURLBtn;
    /// <summary>
    /// Scans buttons in hierarchy order and returns the first that is not one of the seven
    /// serialized fields, or null if there is none.
    /// </summary>
    private Button HandleUnnamedButton()
    {
        // Includes inactive children; the one button outside the skip list is the web link.
        var allButtons = GetComponentsInChildren<Button>(true);

        foreach (var btn in allButtons)
        {
            if (btn == newGameBtn || btn == saveBtn || btn == goOnGameBtn ||
                btn == rankBtn || btn == infoBtn ||
                btn == settingBtn || btn == quitGameBtn)
                continue;

            Debug.Log($"[LocManager] Found unnamed button: {btn.gameObject.name}");
            return btn;
        }

        return null;
    }

    /// <summary>
    /// Null forces the first ReplaceMenuText call to run in full.
    /// </summary>
    private static string lastLanguageSet = null;
}
