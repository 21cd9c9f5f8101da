/*
 * Builds the quit-confirmation dialog that UIController.ShowAbort instantiates and initialises.
 * Init localises the message and button labels, wires three buttons, then hides one child image
 * picked by sprite name. Cancel and close both go back to UIController.CloseAbort, which destroys
 * the dialog. Confirm runs its callback and then quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class AbortUI : MonoBehaviour
{
    [SerializeField] private Button leftButton;
    [SerializeField] private Button rightButton;
    [SerializeField] private TextMeshProUGUI contenttmp;

    [SerializeField] private Button closeButton;

    //初始化
    public void Init( string content, System.Action onClickLeft, System.Action onClickRight)
    {
        LocalizationManager loc = LocalizationManager.Instance;

        // 获取目标字体
        TMP_FontAsset targetFont = loc.GetTMPFont();


        // 配置副文本
        contenttmp.font = targetFont;
        contenttmp.text = loc.GetLocalizedString("quit_message");
        contenttmp.fontSize = 32;

        // Each button runs the caller's optional callback first, so that work finishes before the
        // dialog is destroyed or the application quits.
        leftButton.onClick.AddListener( ()=>{
            if (null != onClickLeft)
            {
                onClickLeft();
            }
            UIController.Instance.CloseAbort();
        });
        rightButton.onClick.AddListener( ()=>{
            if (null != onClickRight)
            {
                onClickRight();
            }
            Application.Quit();
        });
        closeButton.onClick.AddListener( ()=>{
            UIController.Instance.CloseAbort();
        });

        // 设置按钮样式
        loc.SetupButton(leftButton, "quit_cancel", 34, Color.black);
        loc.SetupButton(rightButton, "quit_yes", 34, Color.black);


        contenttmp.gameObject.SetActive(true);

        // The offset is added rather than set, so the message ends up 100 units above its prefab
        // position each time Init runs.
        contenttmp.transform.localPosition += new Vector3(0f,100f,0f);
        
        // 获取所有2D图片组件
        Image[] images = GetComponentsInChildren<Image>(true);

        // 遍历查找目标图片
        foreach (Image img in images)
        {
            // Inactive images are searched too, because true was passed above; the return ends
            // Init at the first match.
            if (img.sprite.name == "确定退出游戏")
            {
                img.gameObject.SetActive(false); // 隐藏组件
                return;
            }
        }

    }
}
