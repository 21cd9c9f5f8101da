/*
 * Shows subtitles from SRT files over video playback. Start gets the VideoController and calls
 * RefreshAll, which reads Subtitles/sub_config.json, builds the subtitle UI under the controller's
 * ButtonContainer once, and applies the style settings; pressing F5 repeats this. Each frame,
 * Update reloads cues when the playing video's file name changes, finds the cue that covers the
 * current time, copies it to a main label and an offset shadow label, and then sizes and shows or
 * hides the optional caption box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SubtitleInjector : MonoBehaviour
{
    /// <summary>
    /// Settings read from sub_config.json by JsonUtility; the initial values here are used when the
    /// file is missing or cannot be read.
    /// </summary>
    [Serializable]
    public class ConfigData
    {
        public string language = "en";
        public float fontSize = 44f;
        public Color fontColor = Color.white;
        public float outlineWidth = 0.15f;
        public Color outlineColor = Color.black;
        public Vector2 shadowOffset = new Vector2(3, -3);
        public float shadowBlur = 0.5f;
        public float screenPosY = 30f;
        public float maxWidthPercent = 0.9f;
        public float boldness = 0.2f;

        // cc stands for closed captions
        public bool enableClosedCaptions = false;
        public Color ccBackgroundColor = new Color(0, 0, 0, 0.6f);
        public Vector2 ccPadding = new Vector2(20, 10);
        public Vector2 ccMinSize = new Vector2(300, 80);
        /// <summary>
        /// When true, language is replaced by LocalizationManager's current language after the file
        /// is read.
        /// </summary>
        public bool use_localization_language = true;
        public bool ccAlwaysVisible = false;
    }

    /// <summary>
    /// One SRT cue: Start and End are seconds from the start of the video, and Text holds its lines
    /// joined by newlines.
    /// </summary>
    public class SubtitleBlock {
        public double Start;
        public double End;
        public string Text;
    }

    private VideoController vc;
    private List<SubtitleBlock> currentSubtitles = new List<SubtitleBlock>();

    private TextMeshProUGUI mainLabel;
    private TextMeshProUGUI shadowLabel;
    /// <summary>
    /// RefreshAll sets this to empty, so the next Update with a named video reloads that video's
    /// cues.
    /// </summary>
    private string lastLoadedVideo = "";

    private ConfigData cfg;
    private RectTransform subtitleRoot;

    private Image backgroundBox;

    void Start()
    {
        // vc must be set before RefreshAll, which builds the UI under vc.ButtonContainer.
        vc = Singleton<VideoController>.Instance;
        RefreshAll();
    }

    /// <summary>
    /// Adds the children in the order background, shadow, main, so the main text draws over the
    /// shadow and both draw over the box.
    /// </summary>
    void CreateSubtitleUI(GameObject parent)
    {
        Font myTtf = null;
        foreach (Font f in Resources.FindObjectsOfTypeAll<Font>())
        {
            if (f.name.Contains("YouSheYuFeiTeJianKangTi-2"))
            {
                myTtf = f;
                break;
            }
        }
        // If no loaded font's name matches, no font asset is made and the labels keep their default.
        TMP_FontAsset fontAsset = myTtf == null ? null : TMP_FontAsset.CreateFontAsset(myTtf);
        if (fontAsset != null)
            fontAsset.atlasPopulationMode = AtlasPopulationMode.Dynamic;

        GameObject rootObj = new GameObject("SubtitleRoot", typeof(RectTransform));
        subtitleRoot = rootObj.GetComponent<RectTransform>();
        subtitleRoot.SetParent(parent.transform, false);

        // Closed Caption Box
        GameObject bgObj = new GameObject("CC_Background", typeof(RectTransform), typeof(Image));
        bgObj.transform.SetParent(rootObj.transform, false);
        backgroundBox = bgObj.GetComponent<Image>();
        backgroundBox.color = new Color(0, 0, 0, 0.6f); // Semi-transparent black

        // Shadow layer
        GameObject sObj = new GameObject("Sub_Shadow");
        shadowLabel = sObj.AddComponent<TextMeshProUGUI>();
        shadowLabel.transform.SetParent(rootObj.transform, false);

        // Main text layer
        GameObject mObj = new GameObject("Sub_Main");
        mainLabel = mObj.AddComponent<TextMeshProUGUI>();
        mainLabel.transform.SetParent(rootObj.transform, false);
        if (fontAsset != null)
        {
            mainLabel.font = fontAsset;
            shadowLabel.font = fontAsset;
        }
    }

    void Update()
    {
        // Press F5 to refresh the subtitle file and UI configuration
        if (Input.GetKeyDown(KeyCode.F5))
        {
            RefreshAll();
        }

        if (vc == null || vc.videoPlayer == null || mainLabel == null) return;

        // Track video changes to reload the corresponding SRT file
        string currentVideoName = Path.GetFileNameWithoutExtension(vc.videoPlayer.url);
        // Example: a url ending in Intro.mp4 gives "Intro"; because it differs from the stored
        // name, Subtitles/<language>/Intro.srt is loaded once.
        if (currentVideoName != lastLoadedVideo)
        {
            LoadSRT(currentVideoName);
            lastLoadedVideo = currentVideoName;
        }

        // Subtitle matching logic
        double currentTime = vc.videoPlayer.time;
        string textToShow = "";
        // Both bounds are inclusive and the first covering cue in file order wins; if no cue
        // covers the time, the labels are set to empty.
        foreach (var block in currentSubtitles)
        {
            if (currentTime >= block.Start && currentTime <= block.End)
            {
                textToShow = block.Text;
                break;
            }
        }

        mainLabel.text = textToShow;
        shadowLabel.text = textToShow;
        UpdateBackgroundSize();
        UpdateBackgroundVisibility(textToShow);

    }

    void LoadSRT(string videoName)
    {
        // Clearing first means a missing file leaves no cues, not those of the previous video.
        currentSubtitles.Clear();
        string path = Path.Combine(Application.streamingAssetsPath, "Subtitles", cfg.language, $"{videoName}.srt");
        if (!File.Exists(path)) return;

        string content = File.ReadAllText(path);
        // Blocks are split on one or more blank lines.
        string[] blocks = System.Text.RegularExpressions.Regex.Split(content, "(?:\r?\n){2,}");

        foreach (string b in blocks)
        {
            string[] lines = b.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            // A usable block has an index line, a time line and at least one text line; the index
            // line is never read.
            if (lines.Length < 3) continue;

            // Example: "00:00:01,500 --> 00:00:04,000" splits into two parts, and replacing the
            // SRT comma with a dot lets TimeSpan read 1.5 and 4.0 seconds.
            string[] times = System.Text.RegularExpressions.Regex.Split(lines[1], " --> ");
            if (times.Length != 2) continue;
            // Position data may follow the end time; a cue with a malformed time is skipped.
            if (!TimeSpan.TryParse(times[0].Replace(',', '.'), out TimeSpan start) ||
                !TimeSpan.TryParse(times[1].Split(' ')[0].Replace(',', '.'), out TimeSpan end)) continue;

            currentSubtitles.Add(new SubtitleBlock
            {
                Start = start.TotalSeconds,
                End = end.TotalSeconds,
                Text = string.Join("\n", lines, 2, lines.Length - 2)
            });
        }
    }

    // Refreshes the subtitles and UI configuration
    void RefreshAll()
    {
        LoadConfig();
        // Labels are built only on the first call, and later refreshes restyle the same objects.
        // LoadConfig must run first because both steps read cfg.
        if (mainLabel == null) CreateSubtitleUI(vc.ButtonContainer.gameObject);
        ApplyConfigToUI();

        // Force subtitles to reload
        lastLoadedVideo = "";
    }

    void LoadConfig()
    {

        string configPath = Path.Combine(Application.streamingAssetsPath, "Subtitles", "sub_config.json");
        if (File.Exists(configPath))
        {
            try
            {
                // Any exception here, including a parse error or a missing LocalizationManager
                // instance, leads to default settings, whose language is "en" whatever
                // use_localization_language says.
                cfg = JsonUtility.FromJson<ConfigData>(File.ReadAllText(configPath));
                if (cfg.use_localization_language)
                    cfg.language = LocalizationManager.Instance.getCurrentLanguageString();
                Debug.Log("[SubtitleInjector] Config Loaded: Language = " + cfg.language);
            }
            catch
            {
                cfg = new ConfigData();
            }
        }
        else
        {
            cfg = new ConfigData();
        }

    }

    void ApplyConfigToUI()
    {
        // --- [Configure shadow layer] ---
        shadowLabel.fontSize = cfg.fontSize;
        // The shadow is black with 80% of the font colour's alpha; a fully opaque font gives a
        // shadow alpha of 0.8.
        shadowLabel.color = new Color(0, 0, 0, cfg.fontColor.a * 0.8f);
        shadowLabel.alignment = TextAlignmentOptions.Bottom; // center + bottom anchor
        shadowLabel.extraPadding = true;

        // set up shadow tile effect
        shadowLabel.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, cfg.boldness + 0.15f);
        // The shadow is dilated 0.15 more than the main text (boldness 0.2 gives 0.35) and
        // softened by shadowBlur, so it spreads a little past the main glyphs.
        shadowLabel.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, cfg.shadowBlur);

        // Configure main text layer
        mainLabel.fontSize = cfg.fontSize;
        mainLabel.color = cfg.fontColor;
        mainLabel.alignment = TextAlignmentOptions.Bottom;
        mainLabel.extraPadding = true;
        mainLabel.enableWordWrapping = true;

        // Set outline effects
        mainLabel.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, cfg.boldness);
        // fontMaterial gives each label its own material instance, so this outline does not reach
        // the shadow.
        mainLabel.fontMaterial.EnableKeyword("OUTLINE_ON");
        mainLabel.fontMaterial.SetColor("_OutlineColor", cfg.outlineColor);
        mainLabel.fontMaterial.SetFloat("_OutlineWidth", cfg.outlineWidth);

        // position and scale
        PositionRoot(subtitleRoot);

        backgroundBox.color = cfg.ccBackgroundColor;
        backgroundBox.gameObject.SetActive(cfg.enableClosedCaptions);

        // 2. Set size
        float targetWidth = Screen.width * cfg.maxWidthPercent;
        // Width is a share of the screen width in pixels, e.g. 1920 × 0.9 = 1728; only the
        // horizontal size is set.
        mainLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetWidth);
        shadowLabel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetWidth);
    }

    void UpdateBackgroundSize()
    {
        // Only perform size calculation if cc is enabled
        if (!cfg.enableClosedCaptions) return;

        // Measures the text at the label's current width with no height limit, so the box height
        // follows the number of wrapped lines.
        Vector2 preferred = mainLabel.GetPreferredValues(mainLabel.text, mainLabel.rectTransform.rect.width, Mathf.Infinity);

        float padX = cfg.ccPadding.x;
        float padY = cfg.ccPadding.y;
        // Example: preferred size 600×50 with padding (20,10) and minimum size (300,80) gives
        // width max(640,300)=640 and height max(70,80)=80.
        float w = Mathf.Max(preferred.x + padX * 2, cfg.ccMinSize.x);
        float h = Mathf.Max(preferred.y + padY * 2, cfg.ccMinSize.y);

        RectTransform bgRect = backgroundBox.rectTransform;
        bgRect.sizeDelta = new Vector2(w, h);
        bgRect.anchoredPosition = mainLabel.rectTransform.anchoredPosition;
    }

    void UpdateBackgroundVisibility(string text)
    {
        // 1. Completely off, not needing any logic
        if (!cfg.enableClosedCaptions)
        {
            backgroundBox.gameObject.SetActive(false);
            return;
        }

        // 2. Dynamic Visibility
        if (cfg.ccAlwaysVisible)
        {
            backgroundBox.gameObject.SetActive(true);
        }
        else
        {
            // Unless ccAlwaysVisible is set, the box shows only while the cue text is non-empty.
            backgroundBox.gameObject.SetActive(!string.IsNullOrEmpty(text));
        }
    }

    /// <summary>
    /// Puts the root screenPosY units above the bottom edge, the main label at the root's origin,
    /// and the shadow offset from it by shadowOffset; the default (3,-3) is 3 right and 3 down.
    /// </summary>
    void PositionRoot(RectTransform rect)
    {
        // 1. Anchored at the bottom center
        rect.anchorMin = new Vector2(0.5f, 0);
        rect.anchorMax = new Vector2(0.5f, 0);
        rect.pivot = new Vector2(0.5f, 0);

        rect.anchoredPosition = new Vector2(0, cfg.screenPosY);

        shadowLabel.rectTransform.anchoredPosition = cfg.shadowOffset;
        mainLabel.rectTransform.anchoredPosition = Vector2.zero;
    }
}
