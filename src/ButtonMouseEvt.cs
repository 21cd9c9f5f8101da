/*
 * Fades an image in over two seconds while the pointer is over this object and out over two
 * seconds when it leaves, using DOTween; the image starts fully transparent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonMouseEvt : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image _img;
    // Start is called before the first frame update
    void Start()
    {
        _img.DOFade(0,0);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _img.DOFade(1, 2) ;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _img.DOFade(0, 2);
    }
}
