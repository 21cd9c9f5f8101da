using UnityEngine;
using UnityEngine.Video;

public class ResSelect : MonoBehaviour
{
   //资源选择器
   //视频播放组件
   public VideoPlayer _videoPlayer;
   //是否播放完毕
   private bool isOver=false;

   /// <summary>
   /// Subscribing in OnEnable and removing in OnDisable keeps one handler per activation.
   /// </summary>
   private void OnEnable()
   {
      //绑定视频播放完成监听事件
      _videoPlayer.loopPointReached += LoopPointReached;
   }

   private void OnDisable()
   {
      //移除事件的监听
      _videoPlayer.loopPointReached -= LoopPointReached;
   }
   // Update is called once per frame
   //更新操作
   void Update()
   {
      //当视频播放完则进行隐藏
      if (isOver==true)
      {
         isOver = false;
         this.gameObject.SetActive(false);
      }
   }
   //监听视频播放完成时执行的方法
   void LoopPointReached(VideoPlayer source)
   {
      // Clearing the URL releases the finished clip before the object is hidden.
      _videoPlayer.url = "";
      _videoPlayer.Stop();
      isOver =true;
   }
}
