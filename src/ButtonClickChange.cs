/*
 * Gives a button hover feedback. On pointer enter it scales the object to 1.3 and swaps two object
 * lists, hiding NeedHideObj and showing NeedDisplayObj; pointer exit restores scale 1 and reverses
 * the swap. Each frame it also dims a child image while the attached button is disabled or not
 * interactable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonClickChange : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    /// <summary>
    /// 悬停需要隐藏的
    /// </summary>
    public List<GameObject> NeedHideObj;
    /// <summary>
    /// 悬停需要显示的
    /// </summary>
    public List<GameObject> NeedDisplayObj;
    public Button _ThisBtn;

    private void Awake()
    {
        // Uses the Button on this same object, replacing any button assigned in the Inspector; the
        // click listener is attached only if one exists.
        _ThisBtn=GetComponent<Button>();
        if(_ThisBtn!=null)
        {
            _ThisBtn.onClick.AddListener(OnClickChange);
        }
    }

    public void OnClickChange()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        // Both lists must be assigned, since Count is read without a null check.
        if(NeedHideObj.Count>=0)
        {
            foreach (var item in NeedHideObj)
            {
                item.SetActive(false);
            }

        }
        if (NeedDisplayObj.Count >= 0)
        {
            foreach (var item in NeedDisplayObj)
            {
                item.SetActive(true);
            }
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Sets NeedHideObj visible and NeedDisplayObj hidden, whatever state each object had
        // before the pointer entered.
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (NeedHideObj.Count >= 0)
        {
            foreach (var item in NeedHideObj)
            {
                item.SetActive(true);
            }
        }
        if (NeedDisplayObj.Count >= 0)
        {
            foreach (var item in NeedDisplayObj)
            {
                item.SetActive(false);
            }
        }
    }

    private void Update()
    {
        if(_ThisBtn!=null)
        {
            // Only the alpha changes, to 0.5, and the colour channels are kept. This block never
            // raises the alpha back.
            if (!_ThisBtn.enabled || _ThisBtn.interactable == false)
            {
                Image img = _ThisBtn.transform.Find("按钮图").GetComponent<Image>();
                if (img != null)
                {
                    img.color = new Color(img.color.r, img.color.g, img.color.b, 0.5f);
                }
            }
        }

    }
}
