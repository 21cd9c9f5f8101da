/*
 * Unity component that caches its GameObject's Button on Awake and holds inspector-set sprites for
 * disabled, normal and pressed states.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class MuluButton : MonoBehaviour
{
    
    [Header("按钮上文字的各种状态贴图")]
    [SerializeField]    private Sprite disablesprite;    [SerializeField]private Sprite normalsprite;    [SerializeField]private Sprite pressedsprite;
    [Header("按钮上的问题图片")]

    

    private Button _button;

    void Awake()
    {
        // Yields null if this GameObject has no Button component.
        _button = GetComponent<Button>();
    }


}
