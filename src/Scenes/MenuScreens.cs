/*
 * Builds the save, rank and setting screens for GameScene as templates under Prefabs. They read
 * levelData, tips, chooser and prefabs from the static fields that Build fills first. The save and
 * rank screens also get a row template, made under Prefabs rather than under the screen, which
 * their scripts instantiate into the list node.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static partial class GameScene
    {
        /// <summary>UI_Save: the two tabs, the list of save rows and return.</summary>
        static GameObject Save()
        {
            var screen = Kit.Node(prefabs, "UI_Save");
            var save = screen.AddComponent<SaveUI>();
            save._LevelData = levelData;
            save._TipsWnd = tips;
            save._chapterChooser = chooser;
            // The tab and return buttons call SaveUI directly; SaveUI is not given them as fields.
            Kit.Button(screen.transform, "Btn_StoryTab", save.OnJvQingButtonClicik, sprite: "剧情");
            Kit.Button(screen.transform, "Btn_AffectionTab", save.OnHaoGanDuButtonClicik, sprite: "好感度");
            save._target = Kit.Node(screen.transform, "List").transform;
            Kit.Button(screen.transform, "Btn_Return", save.ResButtonClick, sprite: "返回");

            // The row's delete, resume and affection buttons are wired to its own GoOnItem.
            var row = Kit.Node(prefabs, "GoOnItem");
            var item = row.AddComponent<GoOnItem>();
            item._test = Kit.Text(row.transform, "Title", "");
            item._dataTime = Kit.Text(row.transform, "Time", "");
            Kit.Button(row.transform, "Btn_Delete", item.OnDelButtonClick, sprite: "删除");
            Kit.Button(row.transform, "Btn_Resume", item.OnJiXuGame, sprite: "继续");
            Kit.Button(row.transform, "Btn_ShowAffection", item.OnHgdShow, sprite: "好感度");
            save._goonGo = row;
            return screen;
        }

        /// <summary>UI_Rank: the title image first, the list of roles, return and settings.</summary>
        static GameObject Rank()
        {
            var screen = Kit.Node(prefabs, "UI_Rank");
            var rank = screen.AddComponent<RankUI>();
            // Header is created before List and the buttons, which keeps it the first child.
            Kit.Image(screen.transform, "Header", "设置标题备份");
            rank._rankContent = Kit.Node(screen.transform, "List").transform;
            Kit.Set(rank, "return_btn", Kit.Button(screen.transform, "Btn_Return", sprite: "返回"));
            Kit.Set(rank, "Btn_Setting", Kit.Button(screen.transform, "Btn_Setting", sprite: "设置"));

            var row = Kit.Node(prefabs, "RankItem");
            var item = row.AddComponent<RankItem>();
            item._TopText = Kit.Node(row.transform, "Top").AddComponent<TextMeshProUGUI>();
            // The crown is created with false and kept as a GameObject, while the other row parts
            // are handed over as components.
            item._head = Kit.Image(row.transform, "Crown", "皇冠", false).gameObject;
            item._rolePic = Kit.Image(row.transform, "Picture", null);
            item._NameText = Kit.Node(row.transform, "Name").AddComponent<TextMeshProUGUI>();
            item._hgdSlider = Kit.Node(row.transform, "Bar").AddComponent<Slider>();
            item._HgdText = Kit.Node(row.transform, "Progress").AddComponent<TextMeshProUGUI>();
            item._HgzText = Kit.Node(row.transform, "Value").AddComponent<TextMeshProUGUI>();
            rank._rankItemPrefab = row;
            return screen;
        }

        /// <summary>
        /// UI_Setting: sound toggles and sliders, display mode, and the captions the script finds by
        /// their design-time text.
        /// </summary>
        static GameObject Setting()
        {
            var screen = Kit.Node(prefabs, "UI_Setting");
            var setting = screen.AddComponent<SettingUI>();
            // The caption strings below are what the script looks for, so each must stay character
            // for character.
            Kit.Text(screen.transform, "Title", "设置");
            Kit.Text(screen.transform, "Volume", "音量调节");
            Kit.Set(setting, "toggleMain", SettingToggle(screen, "Toggle_Main"));
            Kit.Set(setting, "mainSlider", SettingSlider(screen, "Slider_Main"));
            Kit.Text(screen.transform, "SoundEffects", "音效调节");
            Kit.Set(setting, "toggleVoice", SettingToggle(screen, "Toggle_Voice"));
            Kit.Set(setting, "voiceSlider", SettingSlider(screen, "Slider_Voice"));
            Kit.Set(setting, "toggleBGM", SettingToggle(screen, "Toggle_BGM"));
            Kit.Set(setting, "bgmSlider", SettingSlider(screen, "Slider_BGM"));
            Kit.Text(screen.transform, "DisplayMode", "显示模式");
            Kit.Set(setting, "toggleScreenModel", SettingToggle(screen, "Toggle_FullScreen"));
            // The windowed-mode image is created with false and handed over as a GameObject.
            setting.windowsGo = Kit.Image(screen.transform, "Windowed", "窗口模式", false).gameObject;
            Kit.Text(screen.transform, "KeyGuide", "按键说明");
            Kit.Text(screen.transform, "Version", "版号：1.0.0.14");
            // _versionstxt starts empty, unlike the fixed Version caption above it.
            setting._versionstxt = Kit.Text(screen.transform, "Versions", "");
            Kit.Set(setting, "return_btn", Kit.Button(screen.transform, "Btn_Return", sprite: "返回"));
            return screen;
        }

        static Toggle SettingToggle(GameObject screen, string name)
        {
            var toggle = Kit.Node(screen.transform, name).AddComponent<Toggle>();
            // Starts on without firing onValueChanged.
            toggle.SetIsOnWithoutNotify(true);
            return toggle;
        }

        static Slider SettingSlider(GameObject screen, string name)
        {
            var slider = Kit.Node(screen.transform, name).AddComponent<Slider>();
            // 1 is the top of a Slider's default 0 to 1 range, so each slider starts full; no
            // listener is attached yet when it is set.
            slider.value = 1f;
            return slider;
        }
    }
}
