/*
 * Adds one button under _target for each ending level that matches the index passed to Init, and
 * hides the panel on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoOnMgr : MonoBehaviour
{
    public GameObject _goOnItemBtn_Prefab;
    public Transform _target;
    public LevelData _LevelData;
    public Transform _Content;

    public void Init(int index)
    {
        Debug.Log(index);
        for (int i = 0; i < _LevelData.Levels.Count; i++)
        {
            // A level matches when its levelNum equals index - 1, it is an ending, and its
            // levelNum differs from its position; e.g. index 3 matches an ending with levelNum 2
            // unless it sits at position 2.
            if (_LevelData.Levels[i].levelNum == index - 1&&_LevelData.Levels[i].isEnding&&_LevelData.Levels[i].levelNum!=i)
            {
                GameObject go = Instantiate(_goOnItemBtn_Prefab, _target);
                go.GetComponent<GoOnItemBtn>().Init(_LevelData.Levels[i]);
            }
        }
    }

    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }
 
}
