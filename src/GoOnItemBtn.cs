/*
 * Button that resumes play from a stored Level. Init shows the save time and a localized title. A
 * click copies the save's favorability values into the shared LevelData, then opens a chapter
 * through ChapterChooser.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoOnItemBtn : MonoBehaviour
{
    public Text _titleGoOn_txt; 
    public Text _datatime_txt;
    private Level _level;

    public void Init(Level level)
    {
        _level = level;
        // curDateTime holds seconds since 1970, as written by LevelData.GetTimeStamp. "3600" shows
        // as 1970-01-01 01:00:00, and a non-numeric value throws.
        long time = long.Parse(level.curDateTime);
        //日期初始时间
        System.DateTime date = new System.DateTime(1970, 1, 1);
        date = date.AddSeconds(time);
        _datatime_txt.text = date.ToString("yyyy-MM-dd HH:mm:ss");
        LocalizationManager localization = LocalizationManager.Instance;
        string fromChapter = localization.GetLocalizedString("从第");
        string chapter = localization.GetLocalizedString("章:");
        string continueText = localization.GetLocalizedString("的进度继承开始游戏");
        _titleGoOn_txt.text = fromChapter + level.levelNum.ToString() + chapter + level.saveName + continueText;
        
    }
    /// <summary>
    /// 按下继续开始游戏图标
    /// </summary>
    public void OnGoOnBttunClick()
    {
        // A save at or beyond the last chapter reopens its own chapter; otherwise play continues
        // with the next one. A save at chapter 2 opens chapter 3 when CHAPTER_COUNT is at least 3.
        if ((_level.levelNum + 1) > GameData.CHAPTER_COUNT)
        {
            //库赋值
            for (int i = 0; i < ChapterChooser.Instance._LevelData.Favorabilities.Count; i++)
            {
                // Values are copied by index, so the save's list must hold at least as many
                // entries as Favorabilities.
                ChapterChooser.Instance._LevelData.Favorabilities[i].favorabilityData =
                    _level._favorabilitiesLts[i];
            }
            //调到保存的章节
            ChapterChooser.Instance.OnGoOnChapter(_level.levelNum);
        }
        else
        {
            for (int i = 0; i < ChapterChooser.Instance._LevelData.Favorabilities.Count; i++)
            {
                ChapterChooser.Instance._LevelData.Favorabilities[i].favorabilityData =
                    _level._favorabilitiesLts[i];
            }
            ChapterChooser.Instance.OnGoOnChapter(_level.levelNum+1);
        }
    }
}
