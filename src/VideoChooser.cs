/*
 * Builds and clears a panel of choice buttons, each cloned from a template into a container with
 * styled text, a click callback and a key numbered in creation order from 1. Enabling the
 * component initializes favorability and puts the shared VideoController into selection mode with
 * its pause button hidden. Disabling hides the favorability panel, clears both flags and shows the
 * pause button again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VideoChooser : MonoBehaviour
{   
    [SerializeField] private GameObject ChooserButtonItem;
    [SerializeField] private Transform ChooserButtonContainer;
    public FavorabilityMgr _favorabilityMgr;
    /// <summary>
    /// Key for the next added button; starts at 1 and is reset to 1 by ClearChooserButtons.
    /// </summary>
    private int index=1;
    public void ClearChooserButtons()
    {
        index = 1;
        int count = ChooserButtonContainer.childCount;
        if (count < 1) return;

        for (int i = count - 1; i >= 0; i--)
        {
            var child = ChooserButtonContainer.GetChild(i);
            // Listeners are dropped first because Unity's Destroy takes effect only later in the
            // frame, so the button could still be clicked until then.
            child.GetComponent<Button>().onClick.RemoveAllListeners();
            Destroy(child.gameObject);
        }
    }
    public Button AddChooserButton(string text, UnityEngine.Events.UnityAction callback)
    {
        var buttonObj = Instantiate(ChooserButtonItem, ChooserButtonContainer);
        var button = buttonObj.GetComponent<Button>();
        button.GetComponentInChildren<Text>().text = text;
        button.GetComponentInChildren<Text>().fontSize = 40;
        button.GetComponentInChildren<Text>().verticalOverflow=UnityEngine.VerticalWrapMode.Overflow;
        button.onClick.AddListener(callback);
        button.gameObject.SetActive(true);
        // Keys follow creation order: after a clear, the third button added gets "3".
        button.GetComponent<ChooserBtnItem>().SetKeyData(index.ToString());
        ApplyLegacyShadow(button.GetComponentInChildren<Text>(), new Color(0, 0, 0, 1), new Vector2(3, -3));
        index += 1;
        return button;
    }
    public void ApplyLegacyShadow(Text textComponent, Color shadowColor, Vector2 offset)
    {
        if (textComponent == null) return;

        // Reuses an existing Shadow, so calling this again on the same text updates it instead of
        // stacking another component.
        Shadow shadow = textComponent.gameObject.GetComponent<Shadow>();
        if (shadow == null)
            shadow = textComponent.gameObject.AddComponent<Shadow>();

        shadow.effectColor = shadowColor;
        shadow.effectDistance = offset;
    }
    private void OnEnable()
    {
        _favorabilityMgr.InitFavorability();
        Singleton<VideoController>.Instance.isSelect=true;
        Singleton<VideoController>.Instance.Btn_Pause.gameObject.SetActive(false);
        Singleton<VideoController>.Instance.isSelectVideo = true;
    }
    private void OnDisable()
    {
        _favorabilityMgr.HidePanel();
        Singleton<VideoController>.Instance.isSelect = false;
        Singleton<VideoController>.Instance.Btn_Pause.gameObject.SetActive(true);
        Singleton<VideoController>.Instance.isSelectVideo = false;
    }
}
