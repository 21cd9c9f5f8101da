/*
 * Asset holding the save slots and each role's favorability. AddArchive updates a matching slot or
 * appends a new one, storing a snapshot of the current favorability values and a
 * seconds-since-1970 timestamp. AddOrUpdateAutosave updates a slot found by name alone and
 * otherwise falls back to AddArchive. DoesAutoSaveExistAlready and GetTimeSinceLastAutosave scan
 * slots whose name contains "Autosave". They report whether one already holds the current values
 * and how long ago the newest was written. Level number and current guid come from the
 * SaveLoadManager singleton at call time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//创建数据资产按钮
[CreateAssetMenu(fileName = "创建数据", menuName = "数据")]
public class LevelData : ScriptableObject
{
    /// <summary>
    /// Save slots in the order they were added; the autosave checks scan from the end.
    /// </summary>
    public List<Level> Levels = new List<Level>();
    /// <summary>
    /// Per-role values; each Level's favorability list is index-aligned with this list.
    /// </summary>
    public List<Favorability> Favorabilities = new List<Favorability>();
    //新建归档的方法
    #region 新建归档并储存
    //传入新的归档到src列表中
    public void AddArchive(string guid,string storStr,bool isNew,bool isEnding)
    {
        Debug.Log("当前Guid");
        // Each call builds a fresh list, so a stored snapshot does not share its list with this
        // asset's live values.
        List<float> _favorabilitiesLts=new List<float>();
        bool isSaved = false;
        if (Levels.Count!=0)
        {
            _favorabilitiesLts.Clear();
            for (int i = 0; i < Favorabilities.Count; i++)
            {
                _favorabilitiesLts.Add(Favorabilities[i].favorabilityData);
            }
            for (int i = 0; i < Levels.Count; i++)
            {
                // A slot is reused only when it matches the manager's current guid and level, has
                // isGoOn false and carries the same name. The guid argument is only written into
                // new slots.
                if (Levels[i].Guid == Singleton<SaveLoadManager>.Instance.curGuid && Levels[i].levelNum == Singleton<SaveLoadManager>.Instance.currentLevel && Levels[i].isGoOn == false && Levels[i].saveName == storStr) 
                {
                    Levels[i].levelNum = Singleton<SaveLoadManager>.Instance.currentLevel;
                    Levels[i].saveName = storStr;
                    Levels[i]._favorabilitiesLts = _favorabilitiesLts;
                    Levels[i].curDateTime = GetTimeStamp();
                    Levels[i].isEnding = isEnding;
                    // Once isNew is stored as true the slot stops matching the check above, and the next
                    // save with the same name adds a new slot.
                    Levels[i].isGoOn = isNew;
                    isSaved = true;
                    break;
                }
                else
                {
                    isSaved = false;
                    continue;
                }
            }
            // No slot matched, so the snapshot is rebuilt and a new slot is appended.
            if (isSaved == false)
            {
                _favorabilitiesLts.Clear();
                for (int i = 0; i < Favorabilities.Count; i++)
                {
                    _favorabilitiesLts.Add(Favorabilities[i].favorabilityData);
                }

                Level level = new Level
                {
                    levelNum = Singleton<SaveLoadManager>.Instance.currentLevel,
                    saveName = storStr,
                    Guid = guid,
                    _favorabilitiesLts = _favorabilitiesLts,
                    curDateTime = GetTimeStamp(),
                    isEnding = isEnding,
                    isGoOn = isNew
                };
                Levels.Add(level);
            }
        }
        else
        {
            {
                // With no slots yet, the first save is appended without any matching.
                _favorabilitiesLts.Clear();
                for (int i = 0; i < Favorabilities.Count; i++)
                {
                    _favorabilitiesLts.Add(Favorabilities[i].favorabilityData);
                }

                Level level = new Level
                {
                    levelNum = Singleton<SaveLoadManager>.Instance.currentLevel,
                    saveName = storStr,
                    Guid = guid,
                    _favorabilitiesLts = _favorabilitiesLts,
                    curDateTime = GetTimeStamp(),
                    isEnding = isEnding,
                    isGoOn = isNew
                };
                Levels.Add(level);
            }
        }
    }
    //获取当前时间戳
    public string GetTimeStamp()
    {   
        // Whole seconds between local DateTime.Now and 1970-01-01, returned as a string;
        // GoOnItemBtn and GetTimeSinceLastAutosave parse it back.
        string str=Convert.ToInt64((DateTime.Now -new DateTime(1970,1,1,0,0,0,0)).TotalSeconds).ToString();
        return str;
    }
#endregion

    // 同步自动存档：不管 isGoOn 状态，只查找/更新/新建自动存档槽
    public void AddOrUpdateAutosave(string guid, string storStr, bool isNew, bool isEnding)
    {
        // Matches on name only, ignoring guid and isGoOn, so the first slot with this name is
        // overwritten, including its guid and level.
        Level existing = Levels.Find(l => l.saveName == storStr);
        if (existing != null)
        {
            // 更新已有的自动存档槽
            existing.Guid = guid;
            existing.levelNum = Singleton<SaveLoadManager>.Instance.currentLevel;
            existing.curDateTime = GetTimeStamp();
            existing.isEnding = isEnding;
            existing.isGoOn = isNew;
            // The slot's own list is cleared and refilled in place with the current values.
            existing._favorabilitiesLts.Clear();
            foreach (var fav in Favorabilities)
                existing._favorabilitiesLts.Add(fav.favorabilityData);
            UnityEngine.Debug.Log("[LevelData] Updated existing save slot: " + storStr);
        }
        else
        {
            // 不存在则新建
            AddArchive(guid, storStr, isNew, isEnding);
        }
    }
    public bool DoesAutoSaveExistAlready(string guid, string storStr, bool isNew, bool isEnding)
    {
        // Returns true when an autosave for this guid holds the current value of every role.
        for (int i = Levels.Count - 1; i >= 0; i--)
        {
            // Only slots with this guid and "Autosave" in the name are compared, newest first. The
            // first one whose every value equals the current one returns true.
            if (Levels[i].Guid == guid && (Levels[i].saveName.Contains("Autosave")))
            {
                Debug.Log("[LevelData] Found auto save with this guid");
    
                bool sameFavor = true;
                for (int fav = 0; fav < Favorabilities.Count; fav++)
                {
                    // Exact float comparison by index; the slot's list must hold at least as many
                    // entries as Favorabilities.
                    if (Levels[i]._favorabilitiesLts[fav] != Favorabilities[fav].favorabilityData) 
                    {
                        sameFavor = false;
                    }
                }
                if (sameFavor)
                {
                    Debug.Log("[LevelData] Already an autosave (favor) for this video, skipping");
                    return true;
                }
            }
        }
        Debug.Log("[LevelData] no matching video GUID with this Favor");
        return false;
    }
    public float GetTimeSinceLastAutosave(string guid, string storStr, bool isNew, bool isEnding)        //autosave
    {
         // 当前时间戳（秒）
        long now = Convert.ToInt64((DateTime.Now - new DateTime(1970,1,1)).TotalSeconds);
        // Starting at now means a call with no autosave slots returns the full number of seconds
        // since 1970.
        long timeSinceLastAutosave = now;
        for (int i = Levels.Count - 1; i >= 0; i--)
        {
            if (Levels[i].saveName.Contains("Autosave") ) 
            {
                // Keeps the smallest age over all autosave slots, whatever their guid: with now at
                // 1000 and stamps at 400 and 900, the result is 100.
                if (timeSinceLastAutosave > (now - Convert.ToInt64(Levels[i].curDateTime))) 
                    timeSinceLastAutosave = now - Convert.ToInt64(Levels[i].curDateTime);
            }
        }
        Debug.Log("[LevelData] time since last autosave:"+ timeSinceLastAutosave);
        return timeSinceLastAutosave;
    }
}

//设置参数赋予存档一次
[System.Serializable]
public class Level
{
    /// <summary>
    /// Chapter number saved, read from SaveLoadManager.currentLevel.
    /// </summary>
    public int levelNum;

    public string saveName;

    public string Guid;

    public string curDateTime;
   //隐藏
    [HideInInspector]
    public bool isGoOn =false;
    
    [HideInInspector]
    public bool isEnding = false;

    /// <summary>
    /// Snapshot of favorability values, index-aligned with LevelData.Favorabilities.
    /// </summary>
    public List<float> _favorabilitiesLts = new List<float>();
}
//设置参数赋予好感度一次
[System.Serializable]
public class Favorability
{
    /// <summary>
    /// Matched by RankItem against a role name to find this role's MaxFavorability.
    /// </summary>
    public string roleName;
    //个性化标题，推荐
    [Header("好感度")]
    public float favorabilityData;
    //是否展示
    [Header("是否显示在排行榜中")]
    public bool isRank;
    /// <summary>
    /// Divisor RankItem uses to turn a value into a progress fraction.
    /// </summary>
    [Header("角色好感度上限")]
    public float MaxFavorability;
}
