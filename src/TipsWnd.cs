using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示窗口：显示一条提示，两秒后隐藏
/// </summary>
public class TipsWnd : MonoBehaviour
{
    public GameObject tipsGo;

    public Text tipsText;

    private float showTime;

    public void AddTips(string str)
    {
        tipsText.text = str;
        tipsGo.SetActive(true);
        showTime = 2f;
    }

    void Update()
    {
        if (showTime > 0 && (showTime -= Time.deltaTime) <= 0)
        {
            tipsGo.SetActive(false);
        }
    }
}
