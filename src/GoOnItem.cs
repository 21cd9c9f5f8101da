using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One save row in the save list; indexStr is the slot index passed back to SaveUI.
/// </summary>
public class GoOnItem : MonoBehaviour
{
    public Text _test;

    public Text _dataTime;

    private int indexStr;

    public SaveUI _SaveUI;

    public void SetTextData(SaveUI _saveUI,string str, string dataTime, int index)
    {   
        // dataTime holds Unix seconds; "86400" is displayed as 1970-01-02 00:00:00. A non-numeric
        // string throws.
        long time = long.Parse(dataTime);
        //日期初始时间
        DateTime date = new DateTime(1970, 1, 1);
        date = date.AddSeconds(time);
        string strR = date.ToString("yyyy-MM-dd HH:mm:ss");
        _test.text = str;
        _SaveUI=_saveUI;
        _dataTime.text = strR;
        indexStr = index;
    }

    public void OnDelButtonClick()
    {
        _SaveUI.DelData(indexStr);
        // SaveUI removes the data before this row is destroyed.
        Destroy(this.gameObject);
    }

    public void SetInidex(int index)
    {
        Debug.Log(index);
        indexStr=index;
    }

    public void OnJiXuGame()
    {
        _SaveUI.JiXuGame(indexStr);
    }

    public void OnHgdShow()
    {
        _SaveUI.ShowHgdShow(indexStr);
    }
}
