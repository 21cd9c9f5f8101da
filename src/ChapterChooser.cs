/*
 * Acts as the scene-wide chapter selector. It loads one StoryContainer per chapter from Resources,
 * tracks the chapter being played and the highest unlocked chapter, and starts a chapter by
 * opening the video UI, handing the container to Game and muting the background music. MaxChapter
 * is the value saved and restored through the ISaveable methods. CurChapter stays -1 until a
 * chapter is chosen, and NextChapter does nothing in that state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterChooser : MonoBehaviour,ISaveable
{
    //章节数据
    List<StoryContainer> StoryContainers = new List<StoryContainer>();

    //当前章节
    private int curChapter;
    public int CurChapter
    {
        get { return curChapter; }

        set { curChapter = value; }
    }

    //最大章节
    private int maxChapter;
    public int MaxChapter
    {
        get { return maxChapter; }
        set { maxChapter = value; }
    }

    private static ChapterChooser _instance;

    public static ChapterChooser Instance
    {
        get { return _instance; }
    }

    public bool isNew;

    public LevelData _LevelData;

    public TipsWnd _Tips;

    private void Awake()
    {
        _instance = this;
        LoadChapters();
        CurChapter = -1;
        Debug.Log(Application.persistentDataPath);
    }

    private void Start()
    {
        ((ISaveable)this).SaveableRegister();
    }

    void LoadChapters()
    {
        // Resources are named Chapter1 to ChapterN with N = GameData.CHAPTER_COUNT, so list index
        // i holds chapter i+1. Callers pass 1-based chapter numbers, and the list is indexed with
        // i - 1.
        for (int i = 0; i < GameData.CHAPTER_COUNT; i++)
        {
            StoryContainers.Add((StoryContainer)Resources.Load($"Chapter{i+1}"));
        }
    }

    /// <summary>
    /// When isNew is set, chapter 1 opens the save UI and later chapters go through the continue
    /// panel. Otherwise the chapter starts at once, after every favorability value is reset to 0.
    /// </summary>
    public void OnChooseChapter(int i)
    {
        if (isNew)
        {
            if(i==1)
            {
                UIController.Instance.OpenUI(UIType.Save, "", false);
            }
            else
            {
                // Clears old entries from the continue panel's content before Init rebuilds it.
                var goOnContent = GameObject.Find("UI_Chapters(Clone)").transform.Find("GoOnMgr").GetComponent<GoOnMgr>()._Content;
                if(goOnContent.childCount>0)
                {
                    for(int j=goOnContent.childCount-1;j>=0;j--)
                    {
                        Destroy(goOnContent.GetChild(j).gameObject);
                    }
                }
                bool IsOpenChapter = false;
                // The continue panel is offered if any level in _LevelData is flagged as an
                // ending. Otherwise a tip names the previous chapter, so choosing 3 reports
                // chapter 2.
                for (int s = 0; s < _LevelData.Levels.Count; s++)
                {
                    if (_LevelData.Levels[s].isEnding)
                    {
                        IsOpenChapter = true;
                    }
                }
                if(IsOpenChapter)
                {
                    GameObject.Find("UI_Chapters(Clone)").transform.Find("GoOnMgr").gameObject.SetActive(true);
                    GameObject.Find("UI_Chapters(Clone)").transform.Find("GoOnMgr").GetComponent<GoOnMgr>().Init(i);
                }
                else
                {
                    _Tips.AddTips("第" + (i-1) + "章没有通关，请返回继续游戏！");
                }

            }
        }
        else
        {           
            for (int j = 0; j < SaveLoadManager.Instance._levelData.Favorabilities.Count; j++)
            {
                SaveLoadManager.Instance._levelData.Favorabilities[j].favorabilityData = 0;
            }
            SaveLoadManager.Instance.currentLevel = i;
            CurChapter = i;
            UIController.Instance.OpenUI(UIType.Video, "", false);
            Game.Instance.SetCurrentChapter(StoryContainers[i - 1]);
            SoundManager.Instance.PlayAudioByIndex(SoundManager.Instance.VOICE, 0);

            SoundManager.Instance.bgmAudio.volume = 0;
        }
    }

    public void OnGoOnChapter(int i)
    {
        SaveLoadManager.Instance.currentLevel = i;
        CurChapter = i;

        SaveLoadManager.Instance.currentLevel = i;
        UIController.Instance.OpenUI(UIType.Video, "", false);
        Game.Instance.SetCurrentChapter(StoryContainers[i - 1]);
        SoundManager.Instance.PlayAudioByIndex(SoundManager.Instance.VOICE, 0);

        SoundManager.Instance.bgmAudio.volume = 0;
    }


    /// <summary>
    /// Resumes a chapter at a specific node. The guid is passed to Game so play starts there
    /// instead of at the start link, and favorability is not reset.
    /// </summary>
    public void OnChooseChapter(int i,string guid)
    {
        CurChapter = i;

        SaveLoadManager.Instance.currentLevel = i;
        UIController.Instance.OpenUI(UIType.Video, "", false);
        Game.Instance.SetCurrentChapter(StoryContainers[i - 1], guid);
        SoundManager.Instance.PlayAudioByIndex(SoundManager.Instance.VOICE, 0);

        SoundManager.Instance.bgmAudio.volume = 0;
    }

    public void NextChapter()
    {
        if (curChapter == -1)
            return;
        // Clamped to CHAPTER_COUNT, so finishing chapter 8 keeps CurChapter at 8 instead of going
        // past the loaded containers.
        CurChapter = Mathf.Min(GameData.CHAPTER_COUNT, CurChapter + 1);
        if (curChapter > MaxChapter)
        {
            MaxChapter = CurChapter;
        }
        Debug.Log(CurChapter + "  " + MaxChapter);

        UIController.Instance.OpenUI(UIType.Chapter, "", true);
        // Saves after MaxChapter may have grown, so the unlock is persisted.
        SaveLoadManager.Instance.Save();


    }

    public GameSaveData GenerateSaveData()
    {

        // Never saves less than 1, so a fresh game with MaxChapter 0 stores chapter 1 as unlocked.
        return new GameSaveData { gameChapter=Mathf.Max(1, MaxChapter) };
    }

    public void RestoreGameData(GameSaveData saveData)
    {
        MaxChapter = saveData.gameChapter;
    }

    public void UnlockLevel(int index)
    {
        // Assigns directly, so this can lower the unlocked chapter as well as raise it.
        MaxChapter = index;
    }
}
