/*
 * Holds global constants and reads and updates per-role favorability values stored in the
 * _LevelData asset. Keys are '|'-separated strings whose second field is the role name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏数据
/// </summary>
public class GameData : MonoBehaviour
{
    public LevelData _LevelData;

    /// <summary>
    /// 游戏章节长度
    /// </summary>
    public static readonly int CHAPTER_COUNT = 8;

    /// <summary>
    /// 视频快进秒数
    /// </summary>
    public static readonly int VIDEO_JUMP_SECONDS = 5;



    private void Awake()
    {
    }

    /// <param name="key"></param>
    /// <param name="value"></param>
    public void UpdateCharacterValue(string key, float value)
    {
        Debug.Log($"key:{key},value{value}");
        string[] split = key.Split('|');
        for (int i=0;i<_LevelData.Favorabilities.Count;i++)
        {
            // Only roles whose value is not negative are changed, and the result is clamped at 0,
            // so 3 plus -5 gives 0.
            if(_LevelData.Favorabilities[i].roleName==split[1]&& _LevelData.Favorabilities[i].favorabilityData>=0)
            {
                _LevelData.Favorabilities[i].favorabilityData += value;
                if(_LevelData.Favorabilities[i].favorabilityData<0)
                {
                    _LevelData.Favorabilities[i].favorabilityData = 0;
                }
            }
        }
      
    }

    public int test = 100;


    private void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Returns the value of the last matching role, or 0 when no role matches.
    /// </summary>
    public float GetNPCValue(string key)
    {
        string[] splitStrings = key.Split('|');
        float data = 0;
        for(int i=0;i<_LevelData.Favorabilities.Count;i++)
        {
            if(splitStrings[1]== _LevelData.Favorabilities[i].roleName)
            {
                data = _LevelData.Favorabilities[i].favorabilityData;
            }
        }
        return data;
    }
}
