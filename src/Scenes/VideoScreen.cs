using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Scenes
{
    public static partial class GameScene
    {
        /// <summary>
        /// UI_Video: the main player, the control buttons (VideoUI hides their images after a dead-end
        /// clip), the subtitle canvas, the choices with the affection panel, the replay player, the
        /// save panel with its overwrite dialog and the exit dialog, whose captions are localization keys.
        /// </summary>
        static GameObject Video()
        {
            var screen = Kit.Node(prefabs, "UI_Video");
            var controller = screen.AddComponent<VideoController>();
            var video = Kit.Node(screen.transform, "Video");
            controller.videoPlayer = video.AddComponent<VideoPlayer>();
            Kit.Listen(video.AddComponent<Button>().onClick, controller.OnClickVideo);
            controller._Tips = tips;
            controller._StopSprite = Kit.Blank("暂停");
            controller._PlaySprite = Kit.Blank("播放");

            var controls = Kit.Node(screen.transform, "Controls");
            var videoUI = controls.AddComponent<VideoUI>();
            videoUI.videoPlayer = controller.videoPlayer;
            videoUI.targetPath = "c1_dead";
            videoUI.targetPathtwo = "c2_dead";
            videoUI.VideoPlayerController = controls;
            controller.Btn_Pause = Kit.Button(controls.transform, "Btn_Pause", controller.OnClickPause, sprite: "播放");
            Kit.Set(controller, "Btn_backToMain", Kit.Button(controls.transform, "Btn_BackToMain", controller.OnClickBackToMain, sprite: "返回"));
            var jump = Kit.Button(controls.transform, "Btn_JumpToFinal", controller.OnClickJumpFinal, sprite: "跳过");
            jump.gameObject.SetActive(false);
            Kit.Set(controller, "Btn_JumpToFinal", jump);
            Kit.Set(controller, "Btn_FullScreen", Kit.Button(controls.transform, "Btn_FullScreen", sprite: "全屏"));
            controller._saveBtnGo = Kit.Button(controls.transform, "Btn_Save", controller.SaveLevelData, sprite: "存档").gameObject;
            controller.ButtonContainer = Kit.Node(screen.transform, "ButtonContainer").AddComponent<Canvas>();

            var panel = Kit.Node(screen.transform, "ChooserPanel", false);
            controller.chooserPanel = panel;
            var videoChooser = controller.videoChooser = panel.AddComponent<VideoChooser>();
            Kit.Set(videoChooser, "ChooserButtonItem", ChooserButton());
            Kit.Set(videoChooser, "ChooserButtonContainer", Kit.Node(panel.transform, "Choices").transform);
            var favorability = videoChooser._favorabilityMgr = Kit.Node(panel.transform, "Favorability").AddComponent<FavorabilityMgr>();
            favorability.target = Kit.Node(favorability.transform, "Rows").transform;
            favorability.hgdGo = FavorabilityRow();

            var replay = Kit.Node(screen.transform, "ReplayPlayer", false);
            var replayPlayer = replay.AddComponent<VideoPlayer>();
            replay.AddComponent<ResSelect>()._videoPlayer = replayPlayer;
            Kit.Set(controller, "resGo", replay);
            Kit.Set(controller, "resPlayer", replayPlayer);

            var save = controller._saveTitleGo = Kit.Node(screen.transform, "SavePanel", false);
            Kit.Text(save.transform, "Message", "请输入存档名");
            controller._saveInputField = Kit.Node(save.transform, "SaveName").AddComponent<InputField>();
            Kit.Button(save.transform, "Btn_SaveConfirm", controller.OnSaveButtonClick, "保存");
            Kit.Button(save.transform, "Btn_SaveCancel", controller.OnCloseSaveUI, "取消");
            var duplication = controller._duplicationGo = Kit.Node(save.transform, "Duplication", false);
            Kit.Text(duplication.transform, "Message", "发现重名存档，是否覆盖以前的存档？");
            Kit.Button(duplication.transform, "Btn_Overwrite", controller.OnShowDuplicationButtonClick, "覆盖");
            Kit.Button(duplication.transform, "Btn_OverwriteCancel", controller.OnCloseDuplicationButtonClick, "取消");

            var exit = controller._exitGo = Kit.Node(screen.transform, "ExitPanel", false);
            Kit.Text(exit.transform, "Message", "video_exit_message");
            Kit.Button(exit.transform, "Btn_ThinkAgain", controller.OnZaiXiangxiang, "video_exit_think");
            Kit.Button(exit.transform, "Btn_ExitConfirm", controller.OnQuedingtuichu, "video_exit_confirm");
            return screen;
        }

        static GameObject ChooserButton()
        {
            var row = Kit.Node(prefabs, "ChooserButton");
            var item = row.AddComponent<ChooserBtnItem>();
            UnityEventTools.AddPersistentListener((item._thisButton = row.AddComponent<Button>()).onClick, item.OnHideButtonClick);
            Kit.Text(row.transform, "Text", "");
            return row;
        }

        static GameObject FavorabilityRow()
        {
            var row = Kit.Node(prefabs, "FavorabilityItem");
            var item = row.AddComponent<FavorabilityItem>();
            item.nameText = Kit.Text(row.transform, "Name", "");
            item.scoreText = Kit.Text(row.transform, "Score", "");
            return row;
        }
    }
}
