using UnityEngine;
using UnityEngine.Video;

namespace Scenes
{
    /// <summary>
    /// 00-Opening: the opening clip with its skip button, and the font asset the scripts look up by name.
    /// </summary>
    public static class OpeningScene
    {
        public static void Build()
        {
            new Font("YouSheYuFeiTeJianKangTi-2");

            var root = Kit.Root("OpeningVideo");
            var opening = root.AddComponent<OpeningVideo>();
            opening._Video = root.AddComponent<VideoPlayer>();
            Kit.Button(root.transform, "Btn_Skip", opening.OnSkipButtonClick);
            root.SetActive(true);
        }
    }
}
