/*
 * Loads the UI's localized text from StreamingAssets/UI: a config.json naming the current language
 * and a map of language codes to display names, then a strings.json and a phone dialogue file in
 * each language folder, and chapter choice files read when needed. Awake makes the first instance
 * the shared Instance that survives scene loads, then loads config, then language, then the font,
 * so the language named in config is the one loaded. SetLanguage switches language, drops the
 * cached chapter and writes the choice back to config.json. The other helpers put the translated
 * text on buttons and size them, using a shared TMP font built from a loaded Font.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance { get; private set; }
    /// <summary>
    /// Maps each key to its translated string in the current language. It is null until the first
    /// LoadLanguage; after that a failed load leaves it empty, not null.
    /// </summary>
    private Dictionary<string, string> localizedText;
    private string currentLanguage = "en";
    /// <summary>
    /// Phone chat lines keyed by dialogue ID, filled by LoadPhoneDialogue. A new load overwrites
    /// entries by ID and never removes any, so IDs missing from a newly loaded language keep their
    /// earlier lines.
    /// </summary>
    public Dictionary<string, List<string>> phoneChatTable = new Dictionary<string, List<string>>();
    /// <summary>
    /// Set only when a strings.json loads; a later failed load does not clear it.
    /// </summary>
    private bool isReady = false;
    /// <summary>
    /// Static, so every instance and every caller of GetTMPFont shares it; it stays null if
    /// CreateLocalizationFont finds no matching font.
    /// </summary>
    public static TMP_FontAsset customFont;
    /// <summary>
    /// The chapter whose choices are in currentChapterData; -1 means none has been loaded.
    /// </summary>
    private int loadedChapter = -1;
    private ChapterData currentChapterData;
    /// <summary>
    /// Maps a language code to its native display name, read from the "map" entry of config.json.
    /// </summary>
    public Dictionary<string, string> languageMap = new Dictionary<string, string>();
    public static Font customBaseFont;

    private string MasterConfigPath => Path.Combine(Application.streamingAssetsPath, "UI/config.json");
    private string LanguageFolder => Path.Combine(Application.streamingAssetsPath, "UI");

    private void Awake()
    {
        // A second instance destroys its own GameObject, so loading runs once, for the object that
        // survives scene loads.
        if (Instance == null)
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);
            // LoadConfig runs first because it can replace currentLanguage, which LoadLanguage
            // then reads.
            LoadConfig();
            LoadLanguage(currentLanguage);
            CreateLocalizationFont();
        }
        else { Destroy(gameObject); }
    }

    void LoadConfig()
    {
        // With no config file the defaults stay: language "en" and an empty languageMap.
        if (File.Exists(MasterConfigPath))
        {
            string json = File.ReadAllText(MasterConfigPath);
            var config = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            if (config.ContainsKey("current")) currentLanguage = config["current"].ToString();
            // The map comes back as a nested JSON object inside the object dictionary, so it is
            // turned back into text and deserialized a second time as strings.
            if (config.ContainsKey("map")) languageMap = JsonConvert.DeserializeObject<Dictionary<string, string>>(config["map"].ToString());
        }
    }

    public void LoadLanguage(string langCode)
    {
        // Phone dialogue is loaded first, whether or not strings.json exists.
        LoadPhoneDialogue(langCode);
        Debug.Log("[LocManager] Language and Phone Dialogues loaded for: " + langCode);
        string path = Path.Combine(LanguageFolder, langCode, "strings.json");

        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            localizedText = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
            isReady = true;
            Debug.Log("[LocManager] Loaded language: " + langCode);
        }
        else
        {
            Debug.LogError("[LocManager] Language file not found at: " + path);
            localizedText = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Returns a visible marker instead of null: key "start" with no entry comes back as
    /// "MISSING_start".
    /// </summary>
    public string GetLocalizedString(string key)
    {
        if (localizedText != null && localizedText.ContainsKey(key))
            return localizedText[key];

        Debug.Log("[LocManager] " + currentLanguage + " transalation missing for:" + key);
        return "MISSING_" + key;
    }

    public bool IsReady() { return isReady; }

    /// <summary>
    /// Prefers an existing TMP label, then a legacy Text label; if the button has neither, it
    /// builds a new TMP child that fills the button.
    /// </summary>
    public void SetupButton(Button button, string locKey, float fontSize, Color textColor)
    {
        if (button == null) return;

        string textToDisplay = GetLocalizedString(locKey);

        // find right label, TMP_Text & UI.Text are parent class of TectMeshProUGui & UI.Text
        var existingTMP = button.GetComponentInChildren<TMP_Text>();
        var existingUI = button.GetComponentInChildren<UnityEngine.UI.Text>();

        if (existingTMP != null)
        {
            // Modify the existing TMP
            existingTMP.text = textToDisplay;
            existingTMP.fontSize = fontSize;
            existingTMP.color = textColor;

            // Only TMP labels get the shared font; the legacy Text branch keeps its own font.
            if (customFont != null)
            {
                customFont.atlasPopulationMode = AtlasPopulationMode.Dynamic;
                existingTMP.font = customFont;
            }
        }
        else if (existingUI != null)
        {
            // Modify the old UI.Text
            existingUI.text = textToDisplay;
            // Legacy Text takes whole font sizes, so the cast truncates: 24.7 becomes 24.
            existingUI.fontSize = (int)fontSize;
            existingUI.color = textColor;
        }
        else
        {
            // If the button only has a background (such as menu buttons)
            // Create a new child object specifically for storing TMP.
            foreach (Transform child in button.transform)
            {
                Image img = child.GetComponent<Image>();
                if (img != null) img.enabled = false;
            }

            GameObject tmpObj = new GameObject("LocalizedText_" + locKey);

            tmpObj.transform.SetParent(button.transform, false);
            existingTMP = tmpObj.AddComponent<TextMeshProUGUI>();

            existingTMP.text = textToDisplay;
            existingTMP.fontSize = fontSize;
            existingTMP.color = textColor;
            existingTMP.alignment = TextAlignmentOptions.Center;

            if (customFont != null)
            {
                customFont.atlasPopulationMode = AtlasPopulationMode.Dynamic;
                existingTMP.font = customFont;
            }

            // Stretch the boundaries to ensure that TMP occupies the entire button.
            RectTransform rect = tmpObj.GetComponent<RectTransform>();
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
        }
    }

    public string getCurrentLanguageString()
    {
        return currentLanguage;
    }

    public string GetChoiceText(string baseGuid, string targetGuid)
    {
        // Choices are cached per chapter, so the chapter number is read first to decide whether to
        // reload the file.
        int nowchapter = ChapterChooser.Instance.CurChapter;
        // load from file only when it's the first time to call this method or switches the current chapter
        if (currentChapterData == null || loadedChapter != nowchapter)
        {
            // Example: language "en" and chapter 3 give StreamingAssets/UI/en/Chapter3.json.
            string path = Path.Combine(Application.streamingAssetsPath, string.Format("UI/{0}/Chapter{1}.json", currentLanguage, nowchapter));
            if (File.Exists(path))
            {
                try
                {
                    string json = File.ReadAllText(path);
                    currentChapterData = JsonConvert.DeserializeObject<ChapterData>(json);
                    // loadedChapter changes only after a successful parse; on failure an error
                    // string is returned and the next call reads the file again.
                    loadedChapter = nowchapter;
                    Debug.Log(string.Format("[LocManager] Loaded Chapter {0} choices.", nowchapter));
                }
                catch (Exception e)
                {
                    Debug.LogError("[LocManager] Failed to parse chapter JSON: " + e.Message);
                    return "ERROR_JSON_PARSE";
                }
            }
            else
            {
                Debug.LogError("[LocManager] Chapter file missing: " + path);
                return "MISSING_CHAPTER_FILE";
            }
        }

        // Now search the loaded chapter data.
        if (currentChapterData?.NodeLinks?.Array != null)
        {
            // Both GUIDs must match; the first matching link wins, and its PortName is the choice
            // text shown.
            var link = currentChapterData.NodeLinks.Array.Find(x => x.BaseNodeGuid == baseGuid && x.TargetNodeGuid == targetGuid);
            if (link != null)
            {
                Debug.Log("[LocManager] Found Choice:" + link.PortName);
                return link.PortName;
            }
        }

        Debug.Log("[LocManager] " + currentLanguage + " choice not found for baseguid:" + baseGuid + " and targetguid:" + targetGuid);
        return "CHOICE_NOT_FOUND_" + baseGuid;
    }

    /// <summary>
    /// Counts every subfolder of StreamingAssets/UI as a language code, without checking that it
    /// contains a strings.json.
    /// </summary>
    public List<string> GetAvailableLanguages()
    {
        string uiFolder = Path.Combine(Application.streamingAssetsPath, "UI");
        List<string> languages = new List<string>();

        if (Directory.Exists(uiFolder))
        {
            // 獲取所有子資料夾
            string[] directories = Directory.GetDirectories(uiFolder);
            for (int i = 0; i < directories.Length; i++)
            {
                Debug.Log("[LocManager] Directory:" + Path.GetFileName(directories[i]));
                // 取得資料夾名稱 (例如 "zh-TW")
                string folderName = Path.GetFileName(directories[i]);

                if (!string.IsNullOrEmpty(folderName))
                {
                    languages.Add(folderName);
                }
            }
        }
        // Make sure English is always in the list
        if (!languages.Contains("en"))
        {
            languages.Add("en");
        }
        return languages;
    }

    public void SetLanguage(string newLang)
    {
        currentLanguage = newLang;
        currentChapterData = null; // clear the cached data to reload
        LoadLanguage(newLang); // call LoadLanguage(string langCode) to update the localization data.

        // update json saving setting to config.json
        if (File.Exists(MasterConfigPath))
        {
            try
            {
                string json = File.ReadAllText(MasterConfigPath);
                var config = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                // Only "current" changes; the other entries, "map" included, are written back as
                // they were read.
                config["current"] = newLang;

                string updatedJson = JsonConvert.SerializeObject(config, Formatting.Indented);
                File.WriteAllText(MasterConfigPath, updatedJson);
            }
            catch (Exception e)
            {
                Debug.LogError("[LocManager] Save failed: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Builds entries as "native name (code)": a map entry fr → Français gives "Français (fr)", and
    /// an unmapped "de" gives "Unknown (de)". SetLanguageByDisplayString parses this format back.
    /// </summary>
    public List<string> GetFormattedLanguageList()
    {
        List<string> rawNames = GetAvailableLanguages();
        List<string> formattedList = new List<string>();

        foreach (string name in rawNames)
        {
            string nativeName = languageMap.ContainsKey(name) ? languageMap[name] : "Unknown";
            formattedList.Add(nativeName + " (" + name + ")");
        }
        return formattedList;
    }

    public void SetLanguageByDisplayString(string displayString)
    {
        // Uses the last pair of parentheses, so a name that contains brackets still yields the
        // code. For "Unknown (de)", start is 9 and end is 11, giving "de"; with no '(' start is 0
        // and nothing happens.
        int start = displayString.LastIndexOf('(') + 1;
        int end = displayString.LastIndexOf(')');

        if (start > 0 && end > start)
        {
            string lang = displayString.Substring(start, end - start);
            SetLanguage(lang);
        }
    }

    public string GetCurrentFormattedName()
    {
        return (languageMap.ContainsKey(currentLanguage) ? languageMap[currentLanguage] : "Unknown") + " (" + currentLanguage + ")";
    }

    public string GetLanguageNameFromCode(string nameCode)
    {
        // There is no "Unknown" fallback here: a code missing from languageMap makes the
        // dictionary indexer throw KeyNotFoundException.
        return languageMap[nameCode];
    }

    [Serializable]
    public class ChapterData { public NodeLinkContainer NodeLinks; }

    [Serializable]
    public class NodeLinkContainer { public List<NodeLink> Array; }

    [Serializable]
    public class NodeLink { public string BaseNodeGuid; public string PortName; public string TargetNodeGuid; }

    public void LoadPhoneDialogue(string langCode)
    {
        // A missing file is skipped silently and the table is left as it was.
        string path = Path.Combine(Application.streamingAssetsPath, "UI", langCode, "DialogueData_SO.json");
        if (File.Exists(path))
        {
            try
            {
                string json = File.ReadAllText(path);
                var root = JObject.Parse(json);
                // Expected layout: dialogueDetails.Array of entries, each with an ID and a
                // ChatContent.Array whose items hold a ChatContent string; entries missing either
                // part are skipped.
                var dialogueArray = root["dialogueDetails"]?["Array"];
                if (dialogueArray != null)
                {
                    foreach (var entry in dialogueArray)
                    {
                        string guid = entry["ID"]?.ToString();
                        var chatContent = entry["ChatContent"]?["Array"];
                        if (guid != null && chatContent != null)
                        {
                            List<string> lines = new List<string>();
                            foreach (var item in chatContent)
                            {
                                // An item with no ChatContent adds a null line instead of being
                                // skipped.
                                lines.Add(item["ChatContent"]?.ToString());
                            }
                            phoneChatTable[guid] = lines;
                        }
                    }
                    Debug.Log(string.Format("[LocManager] Loaded {0} phone dialogues from JSON.", phoneChatTable.Count));
                }
            }
            catch (Exception e) { Debug.LogError("[LocManager] Failed to parse Phone JSON: " + e.Message); }
        }
    }

    /// <summary>
    /// Affects only legacy Text labels; passing false leaves that axis's wrap setting unchanged.
    /// </summary>
    public void SetButtonOverflow(Button button, bool horizontal, bool vertical)
    {
        Text text = button.GetComponentInChildren<Text>();
        if (text != null)
        {
            if (horizontal == true)
                text.horizontalOverflow = HorizontalWrapMode.Overflow;
            if (vertical == true)
                text.verticalOverflow = VerticalWrapMode.Overflow;
        }
    }
    
    /// <summary>
    /// Creates the shared TMP font from the first loaded font whose name matches; customFont and
    /// customBaseFont stay as they were if none matches.
    /// </summary>
    public void CreateLocalizationFont()
    {
        Font myTtf = null;
        // FindObjectsOfTypeAll searches only Font objects already loaded; the first name match
        // wins.
        foreach (Font f in Resources.FindObjectsOfTypeAll<Font>())
        {
            if (f.name.Contains("YouSheYuFeiTeJianKangTi-2"))
            {
                myTtf = f;
                customBaseFont = myTtf;
                break;
            }
        }
        if (myTtf == null) return;
        // A dynamic atlas adds glyphs as text needs them, so one asset can cover any character the
        // source font has.
        TMP_FontAsset dynamicFont = TMP_FontAsset.CreateFontAsset(myTtf);
        dynamicFont.atlasPopulationMode = AtlasPopulationMode.Dynamic;

        customFont = dynamicFont;
    }

    public TMP_FontAsset GetTMPFont() { return customFont; }

    // Helper method to make sure every button is at all sizes after localization
    public void MakeButtonAutoFit(GameObject buttonObj)
    {
        // 1. Automatically adjust the parent object (button) size
        var fitter = buttonObj.AddComponent<ContentSizeFitter>();
        fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

        // 2. If the button has a Layout Group, ensure there is enough padding.
        var layout = buttonObj.GetComponent<HorizontalLayoutGroup>();
        // The layout group reports its children's preferred size plus padding (20 units left and
        // right, none top or bottom), and the fitter then applies that size to the button.
        if (layout == null) layout = buttonObj.AddComponent<HorizontalLayoutGroup>();

        // Set padding to prevent text from being strictly within the button's boundaries.
        layout.padding = new RectOffset(20, 20, 0, 0);
    }

    /// <summary>
    /// Null when no matching font was found; GetTMPFont returns the TMP asset built from the same
    /// font.
    /// </summary>
    public Font GetFont() { return customBaseFont; }
}
