/*
 * A drop-down settings menu. Toggle flips between open and closed, scaling the slider strip on its
 * y axis and tweening the items down into a column or back to the top.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] items;
    [SerializeField]
    private RectTransform slider;
    private Button button;
    private Toggle toggle;
    private float transitionTime;
    /// <summary>
    /// True while the menu is open or opening; each enable resets it to false.
    /// </summary>
    private bool value;

    private void OnEnable()
    {
        // Starts shut: the strip folded up and the items behind the button.
        transitionTime = 0.25f;
        value = false;
        slider.localScale = new Vector3(1, 0, 1);
        foreach (var item in items)
            item.localPosition = Vector3.zero;
    }
    public void Toggle()
    {
        value = !value;
        if (value)
            Open();
        else
            Close();
    }
    private void Open()
    {
        slider.DOScale(Vector3.one, transitionTime);
        // Item i moves to minus (i + 1) times its own height, so with items 40 high the first
        // lands at -40 and the second at -80.
        for (int i = 0; i < items.Length; i++)
            items[i].DOLocalMoveY(-(i + 1) * items[i].rect.height, transitionTime);
    }
    private void Close()
    {
        slider.DOScale(new Vector3(1, 0, 1), transitionTime);
        foreach (var item in items)
            item.DOLocalMoveY(0, transitionTime);
    }
}
