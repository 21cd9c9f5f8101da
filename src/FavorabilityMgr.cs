/*
 * Shows a panel of each role's name and favorability value from the saved level data. The first
 * call instantiates one item under target per saved entry and caches the items. Later calls only
 * rewrite the text of the cached items, matched by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class FavorabilityMgr : MonoBehaviour
{
    List<FavorabilityItem> _favorabilityItems = new List<FavorabilityItem>();
    public Transform target;
    public GameObject hgdGo;

    public void InitFavorability()
    {
        this.gameObject.SetActive(true);

        // An empty cache means the items have not been built yet.
        if (_favorabilityItems.Count == 0)
        {
            for (int i = 0; i < Singleton<SaveLoadManager>.Instance._levelData.Favorabilities.Count; i++)
            {
                GameObject go = Instantiate(hgdGo, target);
                go.GetComponent<FavorabilityItem>().SetData(Singleton<SaveLoadManager>.Instance._levelData.Favorabilities[i].roleName, Singleton<SaveLoadManager>.Instance._levelData.Favorabilities[i].favorabilityData.ToString());
                _favorabilityItems.Add(go.GetComponent<FavorabilityItem>());
            }
        }
        else
        {
            for (int i = 0; i < _favorabilityItems.Count; i++)
            {
                // Entry i of the saved list always goes to cached item i.
                _favorabilityItems[i].SetData(Singleton<SaveLoadManager>.Instance._levelData.Favorabilities[i].roleName, Singleton<SaveLoadManager>.Instance._levelData.Favorabilities[i].favorabilityData.ToString());
            }
        }
       
    }

    public void HidePanel()
    {
        this.gameObject.SetActive(false);
    }
}
