/*
 * Leaderboard row for one role. It looks up the role's maximum favorability in the shared
 * LevelData and loads its portrait from Resources "top/". It then fills a progress slider, a
 * percentage and the raw value, with localized labels and the localization font.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RankItem : MonoBehaviour
{
    //文本
    public TextMeshProUGUI _TopText;

    public TextMeshProUGUI _NameText;

    public TextMeshProUGUI _HgdText;

    public TextMeshProUGUI _HgzText;

    public Slider _hgdSlider;

    public GameObject _head;

    public Image _rolePic;

    public float _percent;

    public void SetHgdData(string _name, float value, int index = 0)
    {
        for (int i = 0; i < ChapterChooser.Instance._LevelData.Favorabilities.Count; i++)
        {
            if (ChapterChooser.Instance._LevelData.Favorabilities[i].roleName == _name)
            {
                Debug.Log("Favor:"+ChapterChooser.Instance._LevelData.Favorabilities[i].roleName+" name:"+_name);
                // With no matching roleName, _percent keeps its previous value; with several
                // matches, the last one wins.
                _percent = ChapterChooser.Instance._LevelData.Favorabilities[i].MaxFavorability;
            }
        }
        _rolePic.sprite = Resources.Load<Sprite>("top/" + _name);
        Debug.Log(value);
        // A zero value hides the TOP label and empties the slider; any other value shows "TOP"
        // plus index and the head icon.
        if (value == 0)
        {
            _TopText.gameObject.SetActive(false);
            _hgdSlider.value = 0;
        }
        else
        {
            _TopText.text = "TOP" + index;
            if (_head != null)
            {
                _head.SetActive(true);
            }

            if (value >= 100)
            {
                value = 100;
            }
            // Value is capped at 100 before dividing. Value 45 with a maximum of 90 fills the
            // slider to 0.5, and value 150 with a maximum of 200 gives 100/200 = 0.5.
            _hgdSlider.value = (value / _percent);
        }
        _NameText.text = LocalizationManager.Instance.GetLocalizedString(_name);
        if (value >= 100)
        {
             value = 100;
        }
        // The percentage is truncated, so 0.5 shows 50% and 0.666 shows 66%.
        _HgdText.text = LocalizationManager.Instance.GetLocalizedString("rank_favor_progress") + " " + (int)((value / _percent) * 100) + "%";
        _HgzText.text = LocalizationManager.Instance.GetLocalizedString("rank_favor_value") + " " + value;
        _HgdText.font = LocalizationManager.Instance.GetTMPFont();
        _HgzText.font = LocalizationManager.Instance.GetTMPFont();
        _NameText.font = LocalizationManager.Instance.GetTMPFont();
       
    }

}
