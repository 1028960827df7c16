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
    private bool value;

    /// <summary>
    /// Unity calls OnEnable on every enable, not once like Awake.
    /// </summary>
    private void OnEnable()
    {
    }
    public void Toggle()
    {
    }
    private void Open()
    {
    }
    private void Close()
    {
    }
}
