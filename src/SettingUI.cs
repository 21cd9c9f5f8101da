/*
 * Drives the settings panel. Its toggles and sliders write mute flags and volumes to SoundManager,
 * a screen toggle switches between full screen and a 1920x1080 window, and its labels are
 * localized through LocalizationManager. Awake wires the listeners, then FindText picks scene
 * labels out by their exact text, ButtonGuideSetup clones the guide label into seven key labels,
 * and RefreshText fills every label. That order is required because each step uses fields set by
 * the step before it. Start copies SoundManager's state into the controls and builds a language
 * toggle grid, and choosing a language reruns RefreshText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour
{
    [SerializeField] private Button return_btn;

    [SerializeField] private Toggle toggleScreenModel;

    [SerializeField] private Toggle toggleMain;
    [SerializeField] private Slider mainSlider;

    [SerializeField] private Toggle toggleVoice;
    [SerializeField] private Slider voiceSlider;

    [SerializeField] private Toggle toggleBGM;
    [SerializeField] private Slider bgmSlider;

    public GameObject windowsGo;

    public Text _versionstxt;

    /// <summary>
    /// These label fields are static, so every instance of this panel shares them. FindText fills a
    /// field only while it is null, and Unity's equality treats a destroyed label as null, so a
    /// rebuilt panel picks up its own labels.
    /// </summary>
    private static Text _settings_menu_title;
    private static Text _settings_master_volume;
    private static Text _settings_master_sfx;
    private static Text _lastLanguageUsed;
    private static Text _settings_display_mode;
    private static Text _settings_button_guide;
    private static Text _settings_app_version;
    private static Text _settings_button_exit;
    private static Text _settings_button_skip;
    private static Text _settings_button_rewind;
    private static Text _settings_button_forward;
    private static Text _settings_button_pause;
    private static Text _settings_button_space;
    private static Text _settings_button_options;

    private void Awake()
    {
        return_btn.onClick.AddListener(() =>
        {
            UIController.Instance.OpenUI(UIType.Directory, "", false);
            Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE, 0);
        });

        toggleScreenModel.onValueChanged.AddListener(OnScreenToggleValueChange);
        // Each mute flag receives the inverse of its toggle's state, so turning a toggle on sets
        // its flag to false.
        toggleMain.onValueChanged.AddListener(value => Singleton<SoundManager>.Instance.IsOnMain = !value);
        toggleVoice.onValueChanged.AddListener(value => Singleton<SoundManager>.Instance.IsOnVoice = !value);
        toggleBGM.onValueChanged.AddListener(value => Singleton<SoundManager>.Instance.IsOnBGM = !value);

        mainSlider.onValueChanged.AddListener(value => Singleton<SoundManager>.Instance.VolumeMain = value);
        voiceSlider.onValueChanged.AddListener(value => Singleton<SoundManager>.Instance.VolumeVoice = value);
        bgmSlider.onValueChanged.AddListener(value => Singleton<SoundManager>.Instance.VolumeBGM = value);

        _versionstxt.text = "versions：" + Application.version;
        FindText();
        ButtonGuideSetup();
        RefreshText();
    }

    private void Start()
    {

        // A toggle is on while its sound is not muted; assigning it fires the listener from Awake,
        // which writes the same mute flag back to SoundManager.
        toggleMain.isOn = !Singleton<SoundManager>.Instance.IsOnMain;
        // Assigning a slider's value fires its listener only if the value actually changes, and
        // the listener writes the same volume back.
        mainSlider.value = Singleton<SoundManager>.Instance.VolumeMain;

        toggleVoice.isOn = !Singleton<SoundManager>.Instance.IsOnVoice;
        voiceSlider.value = Singleton<SoundManager>.Instance.VolumeVoice;

        toggleBGM.isOn = !Singleton<SoundManager>.Instance.IsOnBGM;
        bgmSlider.value = Singleton<SoundManager>.Instance.VolumeBGM;

        // The language grid is parented to the sound-effects label, so the grid's position is
        // relative to that label.
        AddLanguageToggles(_settings_master_sfx.transform);

    }

    private void OnDestroy()
    {
        return_btn.onClick.RemoveAllListeners();
    }

    void OnScreenToggleValueChange(bool state)
    {

        // When on, the game goes full screen at its current resolution and windowsGo is hidden.
        // When off, it switches to a 1920x1080 window and shows windowsGo. Start never assigns
        // this toggle, so its scene state is applied only once the player changes it.
        if (state)
        {
            Debug.Log("full");
            Screen.fullScreen = true;
            windowsGo.SetActive(false);
        }
        else
        {
            Debug.Log("window");
            Screen.SetResolution(1920, 1080, false);
            windowsGo.SetActive(true);
        }
    }



    void FindText()
    {
        // Passing true includes inactive children, so labels on hidden parts of the panel are
        // found as well.
        Text[] allTextsInChildren = GetComponentsInChildren<Text>(true);
        foreach (Text txt in allTextsInChildren)
        {
            Debug.Log($"Found text: {txt.text}");
            // This exact version text is skipped before the black recolor below, so it keeps its
            // scene color and is never matched to a field.
            if (txt.text == "versions：1.0.0.14") { continue; }
            txt.color = Color.black;

            // Labels are matched only by their exact scene text. RefreshText needs each matched
            // field to be set, so the scene text must match these strings.
            if (txt.text == "设置") // these need to be grabbed specifically
            {
                if (_settings_menu_title == null)
                {
                    _settings_menu_title = txt;
                    _settings_menu_title.color = new Color(0.4f, 0.57f, 0.5f); // custom green colors
                    _settings_menu_title.font = LocalizationManager.Instance.GetFont();
                }
            }
            else if (txt.text == "音量调节")
            {
                if (_settings_master_volume == null)
                {
                    _settings_master_volume = txt;
                    _settings_master_volume.font = LocalizationManager.Instance.GetFont();
                }
            }
            else if (txt.text == "音效调节")
            {
                if (_settings_master_sfx == null)
                {
                    _settings_master_sfx = txt;
                    _settings_master_sfx.font = LocalizationManager.Instance.GetFont();
                }
            }
            else if (txt.text == "显示模式")
            {
                if (_settings_display_mode == null)
                {
                    _settings_display_mode = txt;
                    _settings_display_mode.font = LocalizationManager.Instance.GetFont();
                }
            }
            else if (txt.text == "按键说明")
            {
                if (_settings_button_guide == null)
                {
                    _settings_button_guide = txt;
                    _settings_button_guide.font = LocalizationManager.Instance.GetFont();
                }
            }
            else if (txt.text == "版号：1.0.0.14")
            {
                if (_settings_app_version == null)
                {
                    _settings_app_version = txt;
                    // Overflow is allowed and the label is moved 80 units right, so the longer
                    // line RefreshText writes can run past the label's box.
                    _settings_app_version.horizontalOverflow = HorizontalWrapMode.Overflow;
                    _settings_app_version.transform.localPosition += new Vector3(80, 0, 0);
                    _settings_app_version.font = LocalizationManager.Instance.GetFont();
                }
            }
        }
    }
    void RefreshText()
    {
        LocalizationManager loc = LocalizationManager.Instance;
        // Every field used here must already be set by FindText or ButtonGuideSetup. The guide
        // heading itself is not assigned, so it keeps its scene text. This method runs again on
        // each language choice, rewriting all the text in the new language.
        _settings_menu_title.text = loc.GetLocalizedString("settings_menu_title");
        _settings_menu_title.fontSize = 30;
        _settings_master_volume.text = loc.GetLocalizedString("settings_master_volume");
        _settings_master_sfx.text = loc.GetLocalizedString("settings_master_sfx");
        _settings_display_mode.text = loc.GetLocalizedString("settings_display_mode");
        // The version line joins the localized prefix, the fixed version number and the current
        // language string with no separators between them.
        _settings_app_version.text = loc.GetLocalizedString("settings_app_version") + "1.0.0.14" + loc.getCurrentLanguageString();
        _settings_button_exit.text = loc.GetLocalizedString("settings_button_exit");
        _settings_button_skip.text = loc.GetLocalizedString("settings_button_skip");
        _settings_button_forward.text = loc.GetLocalizedString("settings_button_forward");
        _settings_button_rewind.text = loc.GetLocalizedString("settings_button_rewind");
        _settings_button_pause.text = loc.GetLocalizedString("settings_button_pause");
        _settings_button_space.text = loc.GetLocalizedString("settings_button_space");
        _settings_button_options.text = loc.GetLocalizedString("settings_button_options");
    }
    void ButtonGuideSetup()
    {
        // This needs _settings_button_guide from FindText. The clone shares the guide's parent, so
        // it starts at the guide's local position before the offset is added. SetActive shows the
        // clone even if the guide label is hidden.
        _settings_button_exit = Instantiate(_settings_button_guide, _settings_button_guide.transform.parent);
        _settings_button_exit.transform.localPosition += new Vector3(-100, 100, 0);
        _settings_button_exit.fontSize = 28;
        _settings_button_exit.gameObject.SetActive(true);

        // Later labels are cloned from the exit label, so they inherit its font size of 28 and its
        // moved position, and their offsets are relative to it; skip, for example, sits 300 units
        // right of exit.
        _settings_button_skip = Instantiate(_settings_button_exit, _settings_button_guide.transform.parent);
        _settings_button_skip.transform.localPosition += new Vector3(300, 0, 0);

        _settings_button_forward = Instantiate(_settings_button_exit, _settings_button_guide.transform.parent);
        _settings_button_forward.transform.localPosition += new Vector3(300, -140, 0);

        _settings_button_rewind = Instantiate(_settings_button_exit, _settings_button_guide.transform.parent);
        _settings_button_rewind.transform.localPosition += new Vector3(0, -140, 0);

        _settings_button_pause = Instantiate(_settings_button_exit, _settings_button_guide.transform.parent);
        _settings_button_pause.transform.localPosition += new Vector3(0, -270, 0);

        _settings_button_space = Instantiate(_settings_button_exit, _settings_button_guide.transform.parent);
        _settings_button_space.transform.localPosition += new Vector3(150, -270, 0);

        // Options is cloned from the space label rather than from exit, so relative to exit it
        // ends at (150, -670): space's (150, -270) plus (0, -400).
        _settings_button_options = Instantiate(_settings_button_space, _settings_button_guide.transform.parent);
        _settings_button_options.transform.localPosition += new Vector3(0, -400, 0);

    }

    public void AddLanguageToggles(Transform parentPanel)
    {
        // The grid container is built in code: ToggleGroup links the toggles, GridLayoutGroup
        // places them, and ContentSizeFitter sizes the container.
        GameObject groupGO = new GameObject("LanguageGroup", typeof(RectTransform), typeof(ToggleGroup), typeof(GridLayoutGroup), typeof(ContentSizeFitter));
        groupGO.transform.SetParent(parentPanel, false);

        RectTransform groupRT = groupGO.GetComponent<RectTransform>();
        groupRT.anchoredPosition = new Vector2(200, -120);
        groupRT.sizeDelta = new Vector2(600, 300);

        GridLayoutGroup layout = groupGO.GetComponent<GridLayoutGroup>();
        // The container is 600 wide with 135-wide cells and spacing of 10, so four toggles fit per
        // row (4 × 135 + 3 × 10 = 570). The fitter then sets the height to the rows needed.
        layout.cellSize = new Vector2(135, 45);
        layout.spacing = new Vector2(10, 10);
        layout.startCorner = GridLayoutGroup.Corner.UpperLeft;
        layout.childAlignment = TextAnchor.UpperCenter;
        groupGO.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        ToggleGroup group = groupGO.GetComponent<ToggleGroup>();
        // Because switch-off is disallowed, the group keeps one language toggle on, and choosing
        // another turns the previous one off.
        group.allowSwitchOff = false;

        LocalizationManager loc = LocalizationManager.Instance;
        List<string> languages = loc.GetAvailableLanguages();
        string currentLang = loc.getCurrentLanguageString();

        foreach (string code in languages)
        {
            // There is one toggle per available language code. Its white background image is the
            // target graphic, and a green checkmark stretched over the whole toggle is its
            // on-state graphic.
            GameObject toggleGO = new GameObject("Toggle_" + code, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image), typeof(Toggle));
            toggleGO.transform.SetParent(groupGO.transform, false);
            toggleGO.GetComponent<Image>().color = Color.white;

            Toggle toggle = toggleGO.GetComponent<Toggle>();
            Image bg = toggleGO.GetComponent<Image>();

            GameObject checkmarkGO = new GameObject("Checkmark", typeof(RectTransform), typeof(Image));
            checkmarkGO.transform.SetParent(toggleGO.transform, false);
            Image checkImg = checkmarkGO.GetComponent<Image>();
            checkImg.color = new Color(0.5f, 0.77f, 0.5f);
            RectTransform checkRT = checkmarkGO.GetComponent<RectTransform>();
            checkRT.anchorMin = Vector2.zero;
            checkRT.anchorMax = Vector2.one;
            checkRT.sizeDelta = Vector2.zero;

            toggle.graphic = checkImg;
            toggle.targetGraphic = bg;
            toggle.group = group;

            ColorBlock colors = toggle.colors;
            Debug.Log($"code:{code}" + $"current:{currentLang}");
            colors.normalColor = new Color(0.85f, 0.85f, 0.85f);
            colors.highlightedColor = new Color(0.5f, 0.67f, 0.5f);
            colors.pressedColor = new Color(0.4f, 0.67f, 0.5f);
            colors.selectedColor = new Color(0.4f, 0.57f, 0.5f);
            colors.fadeDuration = 0.1f;
            toggle.colors = colors;

            // Text (label)
            GameObject labelGO = new GameObject("Label", typeof(RectTransform), typeof(Text), typeof(Shadow));
            labelGO.transform.SetParent(toggleGO.transform, false);
            Text label = labelGO.GetComponent<Text>();
            label.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            // The label shows languageMap's display name for the code, or the code itself when the
            // map has no entry.
            label.text = loc.languageMap.ContainsKey(code) ? loc.languageMap[code] : code;
            label.alignment = TextAnchor.MiddleCenter;
            label.color = Color.black;
            label.fontSize = 22;

            Shadow shadow = labelGO.GetComponent<Shadow>();
            shadow.effectColor = Color.white;
            shadow.effectDistance = new Vector2(1, -1);
            RectTransform labelRT = labelGO.GetComponent<RectTransform>();
            labelRT.anchorMin = Vector2.zero;
            labelRT.anchorMax = Vector2.one;
            labelRT.sizeDelta = Vector2.zero;

            // Both lines run before the listener is attached, so marking the current language as
            // on does not call SetLanguage while the grid is being built.
            toggle.isOn = (code == currentLang);
            toggle.SetIsOnWithoutNotify(code == currentLang);

            toggle.onValueChanged.AddListener(isOn =>
            {
                // Only the toggle that turns on acts, and the one the group turns off is ignored.
                // Each choice therefore sets the language once and relabels the panel.
                if (isOn) { loc.SetLanguage(code); RefreshText(); }
            });
        }
    }
}
