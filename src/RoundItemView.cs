/*
 * Displays one round's entry in a list, with its name, a check mark, a win or lose marker and a
 * next indicator. SetDefault resets the entry to unplayed. Win or Lose then sets the result and
 * can pop the check and the marker up with a tween. SetNext only shows the next indicator, and Win
 * and Lose hide it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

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
    /// <summary>
    /// The length in seconds of each pop-up tween.
    /// </summary>
    private float animationTime = 0.3f;

    public void SetDefault(string roundName)
    {
        nameText.text = roundName;
        checkOn.SetActive(false);
        checkOff.SetActive(true);
        winObject.SetActive(false);
        loseObject.SetActive(false);
        nextObject.gameObject.SetActive(false);
    }
    public void Win(bool playAnimation = false)
    {
        checkOn.SetActive(true);
        checkOff.SetActive(false);
        winObject.SetActive(true);
        nextObject.gameObject.SetActive(false);
        if (playAnimation)
            AnimationIn(true);
    }
    public void Lose(bool playAnimation = false)
    {
        checkOn.SetActive(false);
        checkOff.SetActive(true);
        loseObject.SetActive(true);
        nextObject.gameObject.SetActive(false);
        if (playAnimation)
            AnimationIn(false);
    }
    public void SetNext()
    {
        nextObject.gameObject.SetActive(true);
    }
    /// <summary>
    /// Called after Win or Lose has activated the marker, so the tweened marker is already visible;
    /// both tweens run at once and nothing waits for them.
    /// </summary>
    private void AnimationIn(bool win)
    {
        // The check and the marker pop up from nothing.
        checkRT.DOScale(1, animationTime).From(Vector3.zero);
        (win ? winObject : loseObject).transform.DOScale(1, animationTime).From(Vector3.zero);
    }
}
