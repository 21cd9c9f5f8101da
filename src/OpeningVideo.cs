/*
 * Opening scene. It plays an intro clip from StreamingAssets and makes sure a LocalizationManager
 * object exists. It then localizes the skip button, and pressing that button loads the game scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.Video;

public class OpeningVideo : MonoBehaviour
{
    public VideoPlayer _Video;

    private void Start()
    {
        // 在Awake或Start方法中初始化导入的视频clip
        string url = System.IO.Path.Combine(Application.streamingAssetsPath, "ChatVideos", "KaiChangViode.webm");
        _Video.url = url;
        _Video.Play();
        
        // 检查是否已经存在LocalizationManager
        if (GameObject.Find("LocalizationManager") == null)
        {
            // 创建一个空的GameObject
            var localizationManagerGameObject = new GameObject("LocalizationManager");

            // 将LocalizationManager组件附加到GameObject上
            localizationManagerGameObject.AddComponent<LocalizationManager>();
        }
        // 按键本地化按钮
        Button button = HandleUnnamedButton();
        // Instance is read only after the block above has created a manager object whenever none
        // named LocalizationManager was found by that name lookup.
        LocalizationManager.Instance.SetupButton(button, "opening_skip_button", 50, Color.white);
    }

    public void OnSkipButtonClick()
    {
        // Loads the scene named "01-Game", so that name must be in the build's scene list.
        SceneManager.LoadScene("01-Game");
    }
    
    /// <summary>
    /// Returns the first Button under this object, inactive ones included, or null when there is
    /// none.
    /// </summary>
    private Button HandleUnnamedButton()
    {
        // 获取当前脚本的GameObject的所有子按钮（包括非激活的）
        Button[] childButtons = GetComponentsInChildren<Button>(true);
        
        // 找到第一个子按钮就返回
        if (childButtons.Length > 0)
        {
            Button button = childButtons[0];
            Debug.Log($"Found unnamed button: {button.gameObject.name}");
            return button;
        }
        return null;
    }
}
