/*
 * Row showing a role's localized name and score, each with a dark drop shadow. Start also picks
 * random scale bounds for a stretch animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FavorabilityItem : MonoBehaviour
{
    public Text nameText;
    public Text scoreText;
    //伸缩动画所需向量
    private Vector2 _mini;
    private Vector2 _max;
    public void SetData(string nameStr,string scorestr)
    {
        nameText.text = LocalizationManager.Instance.GetLocalizedString(nameStr);
        nameText.resizeTextForBestFit = false;
        nameText.verticalOverflow = VerticalWrapMode.Overflow;
        scoreText.text = scorestr;
        ApplyLegacyShadow(nameText, new Color(0f, 0f, 0f, 0.95f), new Vector2(2f, -2f));
        ApplyLegacyShadow(scoreText, new Color(0f, 0f, 0f, 0.95f), new Vector2(2f, -2f));
    }
    void Start()
    {
       DotweenAnimator();
    }
    /// <summary>
    /// 设置动画值
    /// </summary>
    void DotweenAnimator()
    {
        // Each row gets its own bounds per axis: a minimum between 0.8 and 0.9 and a maximum
        // between 0.9 and 1.1.
        _mini = new Vector2(Random.Range(0.8f, 0.9f), Random.Range(0.8f, 0.9f));
        _max = new Vector2(Random.Range(0.9f, 1.1f), Random.Range(0.9f, 1.1f));
    }

    /// <summary>
    /// Reuses an existing Shadow component, so repeated SetData calls restyle one shadow instead of
    /// stacking several. A null Text is ignored.
    /// </summary>
    public void ApplyLegacyShadow(Text textComponent, Color shadowColor, Vector2 offset)
    {
        if (textComponent == null)
            return;

        Shadow shadow = textComponent.gameObject.GetComponent<Shadow>();
        if (shadow == null)
            shadow = textComponent.gameObject.AddComponent<Shadow>();
        shadow.effectColor = shadowColor;
        shadow.effectDistance = offset;
    }
}
