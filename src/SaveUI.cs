/*
 * Lists save entries as cloned rows under _target in one of two modes: story saves that have a
 * Guid and a timestamp, largest timestamp first, or roles whose favorability value is nonzero.
 * Each story row is given its position in _LevelData.Levels, and DelData, JiXuGame and ShowHgdShow
 * all take such an index. Both modes clear the old rows first, and when nothing qualifies they
 * post a tip instead of rows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SaveUI : MonoBehaviour
{
    public LevelData _LevelData; // xml读到的数据

    public Transform _target; // 保存ui显示位置

    public TipsWnd _TipsWnd;

    public GameObject _goonGo;

    public ChapterChooser _chapterChooser;

    private Level level;

    private void Awake()
    {
        OnShowJvQing();
    }

    #region ui按钮添加函数

    public void OnJvQingButtonClicik() // 剧情保存
    {
        OnShowJvQing();
    }

    public void OnHaoGanDuButtonClicik() // 好感度保存
    {
        OnShowHgd();
    }

    #endregion

    #region 显示函数

    private void OnShowJvQing()
    {
        int ProcessNum = 0;

        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // walks the old rows.
        for (int i = 0; i < _target.childCount; i++) // 每次加载保存界面清空里面的子项，避免重复
        {
            GameObject.Destroy(_target.GetChild(i).gameObject);
        }

        for (int i = 0; i < _LevelData.Levels.Count; i++)
        {
            // Only a non-empty Guid counts here, so a level that has a Guid but no curDateTime
            // passes this check yet gets no row below.
            if (_LevelData.Levels[i].Guid != "" ) ProcessNum++;
        }

        if (ProcessNum == 0)
        {
            _TipsWnd.AddTips("没有剧情数据");
            return;
        }

        // curDateTime must parse as a long, and rows are ordered by that number with the largest
        // first: given values 35 and 20, the 35 entry is listed on top.
        var items = _LevelData.Levels
            .Where(l => !string.IsNullOrEmpty(l.Guid) && !string.IsNullOrEmpty(l.curDateTime))
            .OrderByDescending(l => long.Parse(l.curDateTime))
            .ToList();
        foreach (Level level in items)
        {
            GameObject go = Instantiate(_goonGo, _target);
            string des = $"[{level.levelNum}]:{level.saveName}";
            // The row gets the entry's position in the unsorted Levels list rather than its sorted
            // position, because the handlers that receive it index Levels directly.
            int index = _LevelData.Levels.IndexOf(level);
            go.GetComponent<GoOnItem>().SetTextData(this, des, level.curDateTime, index);
        }
    }

    private void OnShowHgd()
    {
        int ProcessNum = 0;

        for (int i = 0; i < _target.childCount; i++) // 每次加载保存界面清空里面的子项，避免重复
        {
            GameObject.Destroy(_target.GetChild(i).gameObject);
        }

        for (int i = 0; i < _LevelData.Favorabilities.Count; i++)
        {
            if (_LevelData.Favorabilities[i].favorabilityData != 0) ProcessNum++;
        }

        if (ProcessNum == 0)
        {
            _TipsWnd.AddTips("没有好感度数据");
            return;
        }

        for (int i = 0; i < _LevelData.Favorabilities.Count; i++)
        {
            if (_LevelData.Favorabilities[i].favorabilityData != 0)
            {
                GameObject go = Instantiate(_goonGo, _target);
                Debug.Log(_LevelData.Favorabilities[i].roleName + ":" + _LevelData.Favorabilities[i].favorabilityData + "%");
                // A role's row holds no save, so it shows the role's value without the save buttons.
                go.GetComponent<GoOnItem>()._test.text = LocalizationManager.Instance.GetLocalizedString(_LevelData.Favorabilities[i].roleName) + ":" + _LevelData.Favorabilities[i].favorabilityData + "%";
                foreach (Button button in go.GetComponentsInChildren<Button>()) button.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region 销毁指定ui

    public void DelData(int index) // 删除数据类中对应数据，并重新设置子项序号
    {
        // index must be a valid position in Levels, and later entries shift down by one: removing
        // index 1 from three entries makes the third entry index 1.
        _LevelData.Levels.RemoveAt(index);
        // The rows are sorted newest first, so they are rebuilt to keep each row's index in Levels.
        OnShowJvQing();

        Singleton<SaveLoadManager>.Instance.SaveLevel("", "", false, false);
    }

    #endregion

    #region 继续选中存档

    public void ResButtonClick()
    {
        UIController.Instance.OpenUI(UIType.Directory, "", false);
        Singleton<SoundManager>.Instance.PlayAudioByIndex(Singleton<SoundManager>.Instance.VOICE, 0);
    }

    public void JiXuGame(int index)
    {
        Debug.Log(index);
        // A Guid shorter than 20 characters is treated as unusable. An ending save then resumes at
        // the next chapter, so levelNum 3 gives 4, while any other save returns before
        // favorability is restored.
        if (_LevelData.Levels[index].Guid.Length < 20 && _LevelData.Levels[index].isEnding)
        {
            _TipsWnd.AddTips("Save guid corrupt, starting next chapter from end");
            _chapterChooser.OnGoOnChapter(_LevelData.Levels[index].levelNum + 1);
        }
        else if (_LevelData.Levels[index].Guid.Length < 20)
        {
            _TipsWnd.AddTips("Save corrupt, try another");
            return;
        }
        else
        {
            _chapterChooser.OnChooseChapter(_LevelData.Levels[index].levelNum, _LevelData.Levels[index].Guid);
        }

        // Favorability is restored by position, so the save's _favorabilitiesLts needs at least as
        // many entries as Favorabilities.
        for (int i = 0; i < _LevelData.Favorabilities.Count; i++)
        {
            _LevelData.Favorabilities[i].favorabilityData = _LevelData.Levels[index]._favorabilitiesLts[i];
        }
    }

    public void ShowHgdShow(int index)
    {
        // The current favorability values are overwritten with the save's own before the Rank
        // screen opens.
        for (int i = 0; i < _LevelData.Favorabilities.Count; i++)
        {
            _LevelData.Favorabilities[i].favorabilityData = _LevelData.Levels[index]._favorabilitiesLts[i];
        }
        UIController.Instance.OpenUI(UIType.Rank, "",true);
    }

    #endregion
}
