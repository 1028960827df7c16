using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the round-progress indicator, holding its name, check marks, line, and win, lose
/// and next markers.
/// </summary>
public class RoundItemView : MonoBehaviour
{
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private RectTransform frameRT;
    [SerializeField]
    private RectTransform checkRT;
    [SerializeField]
    private GameObject checkOn;
    [SerializeField]
    private GameObject checkOff;
    [SerializeField]
    private Image lineImage;
    [SerializeField]
    private GameObject winObject;
    [SerializeField]
    private GameObject loseObject;
    [SerializeField]
    private Image nextObject;
    private float animationTime;

    public void SetDefault(string roundName)
    {
    }
    /// <summary>
    /// When playAnimation is left out, it is false.
    /// </summary>
    public void Win(bool playAnimation = false)
    {
    }
    public void Lose(bool playAnimation = false)
    {
    }
    public void SetNext()
    {
    }
    private void AnimationIn(bool win)
    {
    }
}
