using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Moves on to the chapter screen after one of two target clips and hides every image under this
/// object.
/// </summary>
public class VideoUI : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public string targetPath; // 目标视频资源路径
    public string targetPathtwo;
    public GameObject VideoPlayerController; // 视频控制按钮


    bool istrue = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame while a target clip is set, so Invoke is queued again each frame; the
        // first call opens the chapter screen, which destroys this screen and its pending calls.
        if (videoPlayer.url.Contains(targetPath) || videoPlayer.url.Contains(targetPathtwo))
        {
            Debug.Log("当前播放的视频是目标路径下的视频");
            Invoke("yanshi", 13f);

            Image[] allImagesInChildren = GetComponentsInChildren<Image>(true);
            foreach (Image img in allImagesInChildren)
            {
                Debug.Log("video image name:" + (img.sprite == null ? "" : img.sprite.name));
                img.gameObject.SetActive(false);
            }
        }
    }

    void yanshi()
    {
        UIController.Instance.OpenUI(UIType.Chapter, "", false);
    }
}
