/*
 * Full-screen viewer for a chat image or video. OnShowImgOrVideo stores the details, activates
 * this object and scales the matching panel up over half a second. OnHideClickEvent scales that
 * panel back to zero, then deactivates both the panel and the viewer. The hide call uses the
 * details stored by the last show call, so show must come first.
 */
using System;
using DG.Tweening;
using CALVADOR.Data;
using UnityEngine;
using UnityEngine.UI;

public class ClickEvent : MonoBehaviour
{
    private ChatDetails chatDetails;
    
    public GameObject imgGo;
    
    public Image _img;

    public GameObject videoGo;
   
    public UnityEngine.Video.VideoPlayer _VideoPlayer;
    
    public void OnShowImgOrVideo(ChatDetails _chatDetails)
    {   
        chatDetails = _chatDetails;
        gameObject.SetActive(true);
        switch (chatDetails.chatType)
        {
            case ChatType.ImageMode:
                imgGo.SetActive(true);
                imgGo.transform.DOScale(Vector3.one, 0.5f);
                Debug.Log("图片地址"+chatDetails.imageUrl);
                // Sprites are loaded from the Resources folder "Image/"; a name that is not found
                // loads null.
                _img.sprite = Resources.Load<Sprite>("Image/" + chatDetails.imageUrl);
                break;
            case ChatType.VideoMode:
                videoGo.SetActive(true);
                videoGo.transform.DOScale(Vector3.one, 0.5f)
                    .OnComplete(()=>
                    {
                        // The URL is set only after the scale-up finishes. The extension follows
                        // VideoController._Mp4, so "intro" becomes
                        // StreamingAssets/ChatVideos/intro.mp4 or intro.webm.
                        _VideoPlayer.url = System.IO.Path.Combine(Application.streamingAssetsPath, "ChatVideos",chatDetails.videoUrl+(Singleton<VideoController>.Instance._Mp4?".mp4":".webm"));
                    });
                break;
            case ChatType.TextMode:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void OnHideClickEvent()
    {
        switch (chatDetails.chatType)
        {
            case ChatType.ImageMode:
                imgGo.transform.DOScale(Vector3.zero, 0.5f)
                    .OnComplete(()=>
                    {
                        imgGo.SetActive(false);
                        gameObject.SetActive(false);
                    });
                break;
            case ChatType.VideoMode:
                // Playback stops before the scale-down starts; the URL is cleared and the objects
                // hidden only when it completes.
                _VideoPlayer.Stop();
                videoGo.transform.DOScale(Vector3.zero, 0.5f)
                    .OnComplete(()=>
                    {
                        _VideoPlayer.url = "";
                        videoGo.SetActive(false);
                        gameObject.SetActive(false);
                    });
                break;
            case ChatType.TextMode:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
   
}
