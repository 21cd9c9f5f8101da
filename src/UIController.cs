/*
 * Singleton that owns the game's screens. OpenUI replaces the one tracked screen: it destroys
 * _currentUIObj, instantiates the prefab for the requested UIType under uiRoot, and passes
 * per-screen data such as isNew or an image name into the new instance. The abort dialog, the
 * loading screen and phones opened by OpenUIPhone are instantiated alongside it as overlays, and
 * OpenUI does not replace them. Awake publishes the instance and then opens the directory screen.
 */
using UnityEngine;
public class UIController : MonoBehaviour
{
    [SerializeField] private Transform uiRoot;
    [SerializeField] private GameObject directoryUI;    //目录UI
    [SerializeField] private GameObject videoUI;        //视频UI
    [SerializeField] private GameObject phoneUI;        //手机UI
    [SerializeField] private GameObject rankUI;        //排行
    [SerializeField] private GameObject chapterUI;      //章节选择
    [SerializeField] private GameObject characterInfoListUI;//角色档案馆

    [SerializeField] private GameObject settingUI;      //设置页面

    [SerializeField] private GameObject abortUI;        //中止页面
    [SerializeField] private GameObject loadingUI;      //加载页面
    [SerializeField] private GameObject saveUI;         //存档页面
    [SerializeField] private GameObject endingUI;       //结局图片页面

    private static UIController _instance;
    /// <summary>
    /// _currentUIObj is the one screen OpenUI tracks; each OpenUI call destroys it, if set, before
    /// creating the next.
    /// </summary>
    public GameObject _currentUIObj; //当前UI Obj

    /// <summary>
    /// These hold the most recent overlay of each kind, so CloseAbort and ShowLoading(false)
    /// destroy only that one.
    /// </summary>
    private GameObject abortObj;    //中止Obj
    private GameObject loadingObj;  //加载界面Obj

    public static UIController Instance => _instance;
    void Awake()
    {
        // _instance must be set before the next line, which reaches OpenUI through Instance.
        _instance = this;

         UIController.Instance.OpenUI(UIType.Directory);



        // A LocalizationManager is created only when no GameObject with that exact name exists;
        // the lookup goes by object name, not by component.
        GameObject locManager = GameObject.Find("LocalizationManager");
        if (locManager == null)
        {
            GameObject newManager = new GameObject("LocalizationManager");
            newManager.AddComponent<LocalizationManager>();
        }
    }

    /// <summary>
    /// 当前UIObj
    /// </summary>
    public GameObject CurrentUIObj
    {
        get { return _currentUIObj; }
    }

    /// <summary>
    /// 打开UI界面
    /// </summary>
    /// <param name="uiType"></param>
    /// <param name="img"></param>
    /// <param name="isNew"></param>
    /// <returns></returns>
    public GameObject OpenUI(UIType uiType, string img="", bool isNew = false)
    {
        if (null != _currentUIObj)
        {
            // Destroy is deferred to the end of the frame, so the old screen still exists while
            // the new one is instantiated.
            Destroy(_currentUIObj);
        }

        switch (uiType)
        {
            case UIType.Directory:
                _currentUIObj = Instantiate(directoryUI, uiRoot);
                break;                        
            case UIType.Video:
                _currentUIObj = Instantiate(videoUI, uiRoot);
                // Game.Instance.videoController is pointed at the VideoController of the screen
                // just created.
                Game.Instance.videoController = _currentUIObj.GetComponent<VideoController>();
                break;
            case UIType.Phone:
                _currentUIObj = Instantiate(phoneUI, uiRoot);
                break;
            case UIType.Rank:
                _currentUIObj = Instantiate(rankUI, uiRoot);
                if (isNew)                                             
                {
                    _currentUIObj.GetComponent<RankUI>()._resSave = true;
                }
                break;
            case UIType.Chapter:
                _currentUIObj = Instantiate(chapterUI, uiRoot);
                // Instantiate runs Awake at once but Start later, so the flag set here is in place
                // when ChaptersUI reads it; ChapterChooser gets the same value.
                _currentUIObj.GetComponent<ChaptersUI>().isNew = isNew;
                ChapterChooser.Instance.isNew = isNew;
                break;
            case UIType.CharacterInfo:
                _currentUIObj = Instantiate(characterInfoListUI, uiRoot);
                break;
            case UIType.Setting:
                _currentUIObj = Instantiate(settingUI, uiRoot);
                break;
            case UIType.Loading:
                _currentUIObj = Instantiate(loadingUI, uiRoot);
                break;
            case UIType.Save:
                _currentUIObj = Instantiate(saveUI, uiRoot);
                break;
            case UIType.End:
                _currentUIObj = Instantiate(endingUI, uiRoot);
                // img names the sprite that UI_Ending loads from the OverImage folder under
                // Resources.
                _currentUIObj.GetComponent<UI_Ending>().SetImg(img);
                break;
        }
        _currentUIObj.SetActive(true);
        return _currentUIObj;
    }

    /// <summary>
    /// 通过ChatIDs打开手机UI
    /// </summary>
    /// <param name="chatIDs"></param>
    public void OpenUIPhone(string chatIDs)
    {
        // Unlike OpenUI(UIType.Phone), this copy is not stored in _currentUIObj, so it stays open
        // over the current screen when OpenUI runs later.
        GameObject go = Instantiate(phoneUI, uiRoot);
        go.GetComponent<PhoneUI>().SetCurDialogID(chatIDs);
        go.SetActive(true);

    }


    //打开中止界面
    public void ShowAbort( string content, System.Action onClickLeftBtn, System.Action onClickRightBtn)
    {
        abortObj = Instantiate(abortUI, uiRoot);
        abortObj.GetComponent<AbortUI>().Init( content, onClickLeftBtn, onClickRightBtn);
        abortObj.SetActive(true);
        Debug.Log("Abort via UI Controller" + content + onClickLeftBtn + onClickRightBtn);
    }


    //关闭中止页面
    public void CloseAbort()
    {
        if (null != abortObj)
        {
            Destroy(abortObj);
        }
    }

    //打开或关闭Loading界面
    public void ShowLoading(bool show)
    {
        if (show)
        {
            loadingObj = Instantiate(loadingUI, uiRoot);
            loadingObj.SetActive(true);
        }
        else
        {
            // Hiding when no loading screen is held is a no-op.
            if (null == loadingObj) return;
            Destroy(loadingObj);
        }
    }


}
