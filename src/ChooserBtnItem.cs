using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Once SetKeyData has run, pressing keyStr acts like clicking the button.
/// </summary>
public class ChooserBtnItem : MonoBehaviour
{
    public Button _thisButton;

    public string keyStr;

    private bool keySet;
    //选项编辑器的选项预设脚本
    
    void Update()
    {
        if (!keySet)
        {
            return;
        }
        // keyStr must be a name Unity's Input accepts; an unknown name throws on each frame.
        if (Input.GetKeyDown(keyStr))
        {
            _thisButton.onClick.Invoke();
        }   
    }
    public void OnHideButtonClick()
    {
        //点击后隐藏
        this.gameObject.SetActive(false);
    }

    public void SetKeyData(string str)
    {
        
        keyStr = str;
        keySet = true;
    }
}
