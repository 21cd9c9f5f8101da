using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One save row in the save list; levelIndex is the slot index passed back to SaveUI.
/// </summary>
public class GoOnItem : MonoBehaviour
{
    public Text _test;

    public Text _dataTime;

    private int levelIndex;

    public SaveUI _SaveUI;

    public void SetTextData(SaveUI _saveUI,string str, string dateTime, int index)
    {   
        // dateTime holds Unix seconds; "86400" is displayed as 1970-01-02 00:00:00. A non-numeric
        // string throws.
        long time = long.Parse(dateTime);
        //日期初始时间
        DateTime date = new DateTime(1970, 1, 1);
        date = date.AddSeconds(time);
        _test.text = str;
        _SaveUI=_saveUI;
        _dataTime.text = date.ToString("yyyy-MM-dd HH:mm:ss");
        levelIndex = index;
    }

    public void OnDelButtonClick()
    {
        _SaveUI.DelData(levelIndex);
        // SaveUI removes the data before this row is destroyed.
        Destroy(this.gameObject);
    }

    public void SetIndex(int index)
    {
        Debug.Log(index);
        levelIndex=index;
    }

    public void OnJiXuGame()
    {
        _SaveUI.JiXuGame(levelIndex);
    }

    public void OnHgdShow()
    {
        _SaveUI.ShowHgdShow(levelIndex);
    }
}
