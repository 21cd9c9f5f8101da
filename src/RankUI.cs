/*
 * Shows the ranking screen. Awake binds return and settings, adds a localized header title, and
 * fills the list with favorabilities flagged isRank, highest value first, numbered from 1. Return
 * goes back to the save screen or to the main menu depending on _resSave. CreateHeaderTitle finds
 * the header image by sprite name and a font by name fragment among the loaded fonts, then centers
 * a new Text on that image.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RankUI : MonoBehaviour
{
    [SerializeField] private Button return_btn;  //返回按钮
    [SerializeField] private Button Btn_Setting;  //设置按钮

    /// <summary>
    /// True sends the return button to the save screen; false sends it to the main menu.
    /// </summary>
    public bool _resSave;

    public Transform _rankContent;  //排行列表
    public GameObject _rankItemPrefab;  //排行项预设

    void Awake()
    {
        return_btn.onClick.AddListener(() =>
        {
            if (_resSave == true) //判断是谁打开的
            {
                UIController.Instance.OpenUI(UIType.Save);
                Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

            }
            else
            {
                UIController.Instance.OpenUI(UIType.Directory);
                Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

            }
        });

        Btn_Setting.onClick.AddListener(() =>
        {
            UIController.Instance.OpenUI(UIType.Setting);
            Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE);

        });

        
        CreateHeaderTitle();

        // 按好感度从高到低填充排行
        int index = 1;
        // For ranked values 30, 80 and 50, the rows become 1:80, 2:50 and 3:30; ties keep their
        // list order because OrderByDescending is stable.
        foreach (Favorability favorability in ChapterChooser.Instance._LevelData.Favorabilities.Where(f => f.isRank).OrderByDescending(f => f.favorabilityData))
        {
            Instantiate(_rankItemPrefab, _rankContent).GetComponent<RankItem>().SetHgdData(favorability.roleName, favorability.favorabilityData, index++);
        }
    }

    private void OnDestroy()
    {
        return_btn.onClick.RemoveAllListeners();
        Btn_Setting.onClick.RemoveAllListeners();
    }

    private Text titleText;
    private void CreateHeaderTitle()
    {
        Image headerImg = null;
        var headerImgs = GetComponentsInChildren<Image>(true); //返回Canvas（画布）里的图标集
        foreach (var img in headerImgs) //遍历集合中的所有icon
        {
            if ("设置标题备份" == img.sprite.name) //判断这个图片名字是否等于设置标题备份
            {
                headerImg = img;  //将这个icon赋值 /将图片放到headerImg里面
                break;   //跳出循环
            }
        }

        Font targetFont = null;
        // Also searches loaded font assets that are not used in the scene. If no name matches,
        // targetFont stays null.
        var fonts = Resources.FindObjectsOfTypeAll<Font>();
        foreach (var font in fonts)
        {
            if (font.name.Contains("YouSheYuFeiTeJianKangTi-2"))
            {
                targetFont = font;
                break;
            }
        }

        //--------在clone的UI下添加文本--------
        GameObject titleTextGameObj = new GameObject("Text");
        // Adding a UI component also gives the object a RectTransform.
        titleText = titleTextGameObj.AddComponent<Text>();

        // False keeps the new object's local layout values, so its position is measured from the
        // header image rather than kept in world space.
        titleText.transform.SetParent(headerImg.transform, false);//将“退出”的text游戏物体放在头部标题clone处
        var tmpRect = titleText.GetComponent<RectTransform>();

        //设置头部标题大小、位置
        tmpRect.sizeDelta = new Vector2(260, 40);
        tmpRect.anchorMin = new Vector2(0.5f, 0.5f);  //锚定为居中显示
        tmpRect.anchorMax = new Vector2(0.5f, 0.5f);  //锚定为居中显示
        tmpRect.anchoredPosition = Vector2.zero;  //锚定点在（0,0）始终居中
        tmpRect.transform.localPosition += new Vector3(0.0f, 0.0f, 0.0f); //随Image的位置偏移量
        // The title reuses the menu's rank label key, so it matches the main-menu button text.
        titleText.text = LocalizationManager.Instance.GetLocalizedString("menu_rank");
        titleText.fontSize = 30;
        titleText.font = targetFont;
        titleText.color = new Color(0.4f, 0.57f, 0.5f);
        titleText.alignment = TextAnchor.MiddleCenter;
        titleText.horizontalOverflow = HorizontalWrapMode.Wrap;
        titleText.transform.localScale = Vector3.one;
        titleText.gameObject.SetActive(true);
        //------------------------------------
    }

}
