/*
 * Drives the chapter-selection screen that UIController.OpenUI creates for UIType.Chapter. Awake
 * wires the return and settings buttons and localises the page label. Start sets the title from
 * isNew and marks each chapter entry against ChapterChooser.Instance.MaxChapter. The page button
 * moves the scroll view between its two ends by tweening currentValue, which Update copies into
 * the ScrollRect while a tween runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChaptersUI : MonoBehaviour
{
    [SerializeField] private Button return_btn;
    [SerializeField] private Button Btn_Setting;

    [SerializeField] private Transform chapterContent; 


    private int curPage; //当前页码
    public ScrollRect _Scroll;
    public Text _nextTxt;

    public Button nextBtn;
    /// <summary>
    /// isNext records which end the view is heading to: true means the right end (1), false the
    /// left end (0).
    /// </summary>
    private bool isNext;
    private bool isStartNext;
    /// <summary>
    /// currentValue is the tweened scroll position in the range 0 to 1; Update applies it only
    /// while isStartNext is true.
    /// </summary>
    private float currentValue;
    private float targetValue = 1f;
    public Text _title_txt;
    public GameObject _goNoMgrGo;

    public bool isNew;

    void Awake()
    {
        // 初始化组件

        LocalizationManager loc = LocalizationManager.Instance;

        // Opening another screen through OpenUI destroys this one, because it is the controller's
        // current UI object.
        return_btn.onClick.AddListener( ()=>{
            UIController.Instance.OpenUI(UIType.Directory);
            Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE, 0);
        });
        Btn_Setting.onClick.AddListener( ()=>{
            UIController.Instance.OpenUI(UIType.Setting);
            Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE, 0);
        });


        _nextTxt.text = loc.GetLocalizedString("下一页");
    }

    void Update(){
        if(isStartNext)
        {
            _Scroll.horizontalNormalizedPosition = currentValue;
        }
    }

    //响应“下一页”按鈕的点击
    public void OnButtonNextClick()
    {
        // The button stays disabled until OnComplete, so a second click cannot start a tween that
        // fights the running one. Example: from the left end, the first click tweens 0 to 1 over
        // one second and the label switches keys; the next click tweens 1 back to 0.
        isNext = !isNext;
        isStartNext = true;  
        nextBtn.interactable = false;
        
        LocalizationManager loc = LocalizationManager.Instance;
        
        if(isNext)
        {
            currentValue = 0f;
            targetValue = 1f;
            // 使用DOTween.To实现数值补间
            DOTween.To(
                () => currentValue,        // 获取当前值
                x => currentValue = x,     // 设置新值
                targetValue,               // 目标值
                1f                       // 动画时长
            ).SetEase(Ease.Linear)
            .OnComplete(() => {            // 补间完成回调
                nextBtn.interactable = true;
                isStartNext = false;
                _nextTxt.text = loc.GetLocalizedString("上一页");
            });
        }
        else
        {
            currentValue = 1f;
            targetValue = 0f;
            // 使用DOTween.To实现数值补间
            DOTween.To(
                () => currentValue,        // 获取当前值
                x => currentValue = x,     // 设置新值
                targetValue,               // 目标值
                1f                       // 动画时长
            ).SetEase(Ease.Linear)
            .OnComplete(() => {            // 补间完成回调
                nextBtn.interactable = true;
                isStartNext = false;
                _nextTxt.text = loc.GetLocalizedString("下一页");
            });
        }
    }
    void Start()
    {  
        // Start runs after OpenUI has set isNew.
        LocalizationManager loc = LocalizationManager.Instance;
        if(isNew)
        {
            _title_txt.text = loc.GetLocalizedString("menu_continue");
        }
        else
        {
            _title_txt.text = loc.GetLocalizedString("menu_new");
        }
        RefreshChapter();
    }

    void OnDestroy()
    {
        return_btn.onClick.RemoveAllListeners();
        Btn_Setting.onClick.RemoveAllListeners();

    }

    //刷新章节内容
    void RefreshChapter()
    {
        // Chapter numbers come from the sibling index, so filler children are skipped but still
        // use up a number. Example: with MaxChapter 2, the entries at index 0 and 1 show
        // grandchild 1, and the entry at index 2 shows grandchild 2; exactly one of the two is
        // active.
        for (int i = 0; i < chapterContent.childCount; i++)
        {
            if(chapterContent.GetChild(i).gameObject.name!="填充物")
            {  
                Transform childTransform = chapterContent.GetChild(i);
                int curNum = i+1;

                //判断播放标识
                childTransform.GetChild(1).gameObject.SetActive(curNum <= ChapterChooser.Instance.MaxChapter);
                childTransform.GetChild(2).gameObject.SetActive(curNum > ChapterChooser.Instance.MaxChapter);

            }
        }
    }

    void OnEnable()
    {
        // Restores full music volume whenever the screen becomes active.
        Singleton<SoundManager>.Instance.bgmAudio.volume = 1;
    }



}
