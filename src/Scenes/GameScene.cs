/*
 * Builds the 01-Game scene in code. Build loads the LevelData asset once and hands that same
 * instance to the game data, the chapter chooser, the save manager and, through the static fields,
 * the screen builders. It fills those fields before calling the builders, so Directory needs
 * sound, Chapters needs chooser, and every builder needs prefabs. Each builder creates a screen
 * under Prefabs, adds its script and connects the controls by assigning fields, through Kit.Set by
 * member name, or through listeners. UIController receives every screen the same way, and the
 * roots are activated only at the end.
 */
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;

namespace Scenes
{
    /// <summary>
    /// 01-Game: the managers, the tips window and UIController with one template per screen. Templates,
    /// and the rows the screens instantiate, live under the inactive Prefabs root as prefab assets would.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>
        /// Set by Build and read by the screen builders in every part of this class; each Build
        /// call overwrites them.
        /// </summary>
        static LevelData levelData;
        static TipsWnd tips;
        static SoundManager sound;
        static ChapterChooser chooser;
        static Transform prefabs;

        public static void Build()
        {
            // Resources.Load gives null if no LevelData asset is found, and that null would then
            // be handed to every component below.
            levelData = Resources.Load<LevelData>("LevelData");

            var canvas = Kit.Root("Canvas");
            var uiRoot = Kit.Node(canvas.transform, "UIRoot").transform;
            // One tips window is shared by the chapter chooser and the save screen.
            tips = Kit.Tips(canvas.transform);

            var manager = Kit.Root("GameManager");
            manager.AddComponent<Game>();
            manager.AddComponent<GameData>()._LevelData = levelData;

            var chooserRoot = Kit.Root("ChapterChooser");
            chooser = chooserRoot.AddComponent<ChapterChooser>();
            chooser._LevelData = levelData;
            chooser._Tips = tips;

            var saveRoot = Kit.Root("SaveLoadManager");
            // SaveLoadManager writes and reads this same LevelData, so saves and screens work on
            // one copy.
            saveRoot.AddComponent<SaveLoadManager>()._levelData = levelData;

            var soundRoot = Kit.Root("SoundManager");
            sound = soundRoot.AddComponent<SoundManager>();
            sound.bgmAudio = soundRoot.AddComponent<AudioSource>();
            sound.soundAudio = soundRoot.AddComponent<AudioSource>();
            // One short mono clip named click: 4410 samples at 44100 Hz, which is 0.1 s.
            sound.clips.Add(AudioClip.Create("click", 4410, 1, 44100, false));
            sound.VOICE = 0;

            // Prefabs must exist before the builders below, which all parent their templates to
            // it.
            prefabs = Kit.Root("Prefabs").transform;
            var controllerRoot = Kit.Root("UIController");
            var ui = controllerRoot.AddComponent<UIController>();
            // Kit.Set names the UIController member as a string, so renaming that member is not
            // caught by the compiler here.
            Kit.Set(ui, "uiRoot", uiRoot);
            Kit.Set(ui, "directoryUI", Directory());
            Kit.Set(ui, "videoUI", Video());
            Kit.Set(ui, "phoneUI", Phone());
            Kit.Set(ui, "rankUI", Rank());
            Kit.Set(ui, "chapterUI", Chapters());
            Kit.Set(ui, "characterInfoListUI", CharacterInfo());
            Kit.Set(ui, "settingUI", Setting());
            Kit.Set(ui, "abortUI", Abort());
            Kit.Set(ui, "loadingUI", Loading());
            Kit.Set(ui, "saveUI", Save());
            Kit.Set(ui, "endingUI", Ending());

            // Activation comes after all wiring. Prefabs is not in this list, so its templates
            // stay inactive and serve only as copies.
            foreach (var root in new[] { canvas, manager, chooserRoot, saveRoot, soundRoot, controllerRoot })
                root.SetActive(true);
        }

        static GameObject Directory()
        {
            var screen = Kit.Node(prefabs, "UI_Directory");
            var directory = screen.AddComponent<DirectoryUI>();
            directory._SoundManager = sound;
            directory._VideoPlayer = Kit.Node(screen.transform, "Img_Frame").AddComponent<VideoPlayer>();
            Kit.Set(directory, "rankBtn", MenuButton(screen, "Btn_Rank"));
            Kit.Set(directory, "saveBtn", MenuButton(screen, "Btn_Save"));
            Kit.Set(directory, "infoBtn", MenuButton(screen, "Btn_Info"));
            Kit.Set(directory, "settingBtn", MenuButton(screen, "Btn_Setting"));
            Kit.Set(directory, "newGameBtn", MenuButton(screen, "Btn_NewGame"));
            // Unlike the other menu buttons, Btn_URL is not stored on DirectoryUI; its click goes
            // straight to OnOpenURL.
            Kit.Listen(MenuButton(screen, "Btn_URL").onClick, directory.OnOpenURL);
            Kit.Set(directory, "goOnGameBtn", MenuButton(screen, "Btn_Continue"));
            Kit.Set(directory, "quitGameBtn", MenuButton(screen, "Btn_Quit"));
            return screen;
        }

        /// <summary>Hover grows the button, shows its arrow and fades its background in.</summary>
        static Button MenuButton(GameObject screen, string name)
        {
            var button = Kit.Button(screen.transform, name, sprite: "按钮底");
            Kit.Image(button.transform, "按钮图", "按钮图");
            // The arrow is placed under the screen beside the button, not inside it. It is the
            // only object ButtonClickChange is told to display, and its hide list is empty.
            var arrow = Kit.Image(screen.transform, "Arrow_" + name, "箭头", false).gameObject;
            var change = button.gameObject.AddComponent<ButtonClickChange>();
            change.NeedHideObj = new List<GameObject>();
            change.NeedDisplayObj = new List<GameObject> { arrow };
            // ButtonMouseEvt works on the button's own Image, the one Kit.Button gave the 按钮底
            // sprite.
            button.gameObject.AddComponent<ButtonMouseEvt>()._img = button.GetComponent<Image>();
            button.gameObject.AddComponent<MuluButton>();
            return button;
        }

        static GameObject Abort()
        {
            var screen = Kit.Node(prefabs, "UI_Abort");
            var abort = screen.AddComponent<AbortUI>();
            Kit.Image(screen.transform, "Img_Title", "确定退出游戏");
            Kit.Image(screen.transform, "Background", "弹窗背景");
            // The content text is a TextMeshPro component on a node created with false, unlike the
            // buttons.
            Kit.Set(abort, "contenttmp", Kit.Node(screen.transform, "Content", false).AddComponent<TextMeshProUGUI>());
            Kit.Set(abort, "leftButton", Kit.Button(screen.transform, "Btn_Cancel", null, "取消", "按钮底"));
            Kit.Set(abort, "rightButton", Kit.Button(screen.transform, "Btn_Yes", null, "确定", "按钮底"));
            Kit.Set(abort, "closeButton", Kit.Button(screen.transform, "Btn_Close", sprite: "关闭"));
            return screen;
        }

        static GameObject Loading()
        {
            var screen = Kit.Node(prefabs, "UI_Loading");
            screen.AddComponent<LoadingUI>();
            Kit.Image(screen.transform, "Background", "加载背景");
            return screen;
        }

        static GameObject CharacterInfo()
        {
            var screen = Kit.Node(prefabs, "UI_CharacterInfo");
            var info = screen.AddComponent<CharacterInfoUI>();
            Kit.Image(screen.transform, "Archive", "角色档案");
            Kit.Set(info, "return_btn", Kit.Button(screen.transform, "Btn_Return", sprite: "返回"));
            return screen;
        }

        static GameObject Ending()
        {
            var screen = Kit.Node(prefabs, "UI_Ending");
            var ending = screen.AddComponent<UI_Ending>();
            ending.overImg = Kit.Image(screen.transform, "Img_Over", null);
            Kit.Button(screen.transform, "Btn_Return", ending.OnResChart);
            return screen;
        }

        static GameObject Chapters()
        {
            var screen = Kit.Node(prefabs, "UI_Chapters");
            var chapters = screen.AddComponent<ChaptersUI>();
            chapters._title_txt = Kit.Text(screen.transform, "Title", "");
            chapters._Scroll = Kit.Node(screen.transform, "Scroll").AddComponent<ScrollRect>();
            var content = Kit.Node(chapters._Scroll.transform, "Content").transform;
            Kit.Set(chapters, "chapterContent", content);
            // One entry per chapter, numbered from 1 to GameData.CHAPTER_COUNT; entry i uses the
            // cover sprite 第i章.
            for (int i = 1; i <= GameData.CHAPTER_COUNT; i++)
            {
                var entry = Kit.Node(content, "Chapter" + i).transform;
                Kit.Image(entry, "Cover", "第" + i + "章");
                // The persistent listener stores the value of i now, so the third entry's play
                // button calls OnChooseChapter(3).
                UnityEventTools.AddIntPersistentListener(Kit.Button(entry, "Btn_Play", sprite: "播放").onClick, chooser.OnChooseChapter, i);
                Kit.Image(entry, "Lock", "锁");
            }
            chapters.nextBtn = Kit.Button(screen.transform, "Btn_Next", chapters.OnButtonNextClick, "下一页");
            // The label is taken as the first Text found under the Next button.
            chapters._nextTxt = chapters.nextBtn.GetComponentInChildren<Text>();
            Kit.Set(chapters, "return_btn", Kit.Button(screen.transform, "Btn_Return", sprite: "返回"));
            Kit.Set(chapters, "Btn_Setting", Kit.Button(screen.transform, "Btn_Setting", sprite: "设置"));

            var goOn = Kit.Node(screen.transform, "GoOnMgr", false);
            var goOnMgr = goOn.AddComponent<GoOnMgr>();
            goOnMgr._LevelData = levelData;
            // The same List node serves as both _target and _Content.
            goOnMgr._target = goOnMgr._Content = Kit.Node(goOn.transform, "List").transform;
            goOnMgr._goOnItemBtn_Prefab = GoOnRow();
            // The close button goes to GoOnMgr, not to ChaptersUI, which only gets the panel's
            // GameObject.
            Kit.Button(goOn.transform, "Btn_Close", goOnMgr.OnClose, sprite: "关闭");
            chapters._goNoMgrGo = goOn;
            return screen;
        }

        static GameObject GoOnRow()
        {
            var row = Kit.Node(prefabs, "GoOnItemBtn");
            var item = row.AddComponent<GoOnItemBtn>();
            // The whole row is the button, and its click goes to the row's own GoOnItemBtn.
            Kit.Listen(row.AddComponent<Button>().onClick, item.OnGoOnBttunClick);
            item._titleGoOn_txt = Kit.Text(row.transform, "Title", "");
            item._datatime_txt = Kit.Text(row.transform, "Time", "");
            return row;
        }
    }
}
