/*
 * Character-info screen whose only behaviour is a return button that reopens the directory screen
 * through UIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoUI : MonoBehaviour
{
    [SerializeField] private Button return_btn;

    void Awake()
    {
        // 初始化组件

        return_btn.onClick.AddListener( ()=>{
            UIController.Instance.OpenUI(UIType.Directory);
        });
    }

    void OnDestroy()
    {
        return_btn.onClick.RemoveAllListeners();
    }

}
