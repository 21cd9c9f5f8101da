/*
 * Fills in the ending screen that UIController.OpenUI creates for UIType.End. SetImg loads the
 * ending sprite by name, takes the first Button under the screen as the return button and
 * localises its label. It then adds a localised title Text as a child of that button. OnResChart
 * advances ChapterChooser to the next chapter.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Ending : MonoBehaviour
{
    public Image overImg;
    
    private Text _endingText;
    /// <summary>
    /// Static, so every UI_Ending shares this reference; CreateEndTitle depends on SetImg having
    /// set it.
    /// </summary>
    private static Button _returnBtn;
    
    public void OnResChart()
    {
        ChapterChooser.Instance.NextChapter();
    }
    public void SetImg(string str)
    {
        overImg.sprite = Resources.Load<Sprite>("OverImage/" + str);
        _returnBtn = HandleUnnamedButton();
        if (_returnBtn != null)
        {
            LocalizationManager.Instance.SetupButton(_returnBtn, "chap_end_button", 36, Color.white);

        }
        CreateEndTitle(str);

    }
    Button HandleUnnamedButton()
    {
        // The loop returns on its first pass, so this yields the first Button in hierarchy order,
        // inactive ones included, or null when there is none.
        Button[] buttons = GetComponentsInChildren<Button>(true); // 包括非激活状态
        foreach (var btn in buttons)
        {
            Debug.Log("Found unnamed button: " + btn.gameObject.name);
            return btn;
        }
        return null;
    }
    
    private void CreateEndTitle(string chapter)
    {
        Font targetFont = null;
        // The font is picked from Font objects already loaded, by name substring; if none matches,
        // targetFont stays null.
        foreach (Font font in Resources.FindObjectsOfTypeAll<Font>())
        {
            if (font.name.Contains("YouSheYuFeiTeJianKangTi-2"))
            {
                targetFont = font;
                break;
            }
        }
        // 创建文字对象
        GameObject textObj = new GameObject("Text");
        _endingText = textObj.AddComponent<UnityEngine.UI.Text>();
        _endingText.transform.SetParent(_returnBtn.transform, false);
        // 配置文字属性
        RectTransform rt = _endingText.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(800f, 40f);
        rt.anchorMin = new Vector2(0.5f, 0.5f);
        rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.anchoredPosition = Vector2.zero;
        // The title sits 780 units above the button's centre. Its key is ui_ending_ plus the image
        // name; for example, image name 3 gives ui_ending_3.
        rt.transform.localPosition += new Vector3(0f, 780f, 0);
        LocalizationManager loc = LocalizationManager.Instance;
        _endingText.text = loc.GetLocalizedString("ui_ending_"+chapter);          // 文本内容
        _endingText.fontSize = 40;       // 字号
        _endingText.font = targetFont;    // 字体
        _endingText.color = Color.white;    // 字体颜色
        _endingText.alignment = TextAnchor.MiddleCenter; // 文本对齐
        _endingText.horizontalOverflow = HorizontalWrapMode.Overflow; // 水平溢出模式
        _endingText.gameObject.SetActive(true); // 激活文字对象
    }
}
