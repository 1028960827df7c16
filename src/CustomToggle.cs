/*
 * Shows exactly one of two assigned objects: Set(true) activates on and hides off, and Set(false)
 * does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class CustomToggle : MonoBehaviour
{
    [SerializeField]
    private GameObject on;
    [SerializeField]
    private GameObject off;

    public void Set(bool enabled)
    {
        on.SetActive(enabled);
        off.SetActive(!enabled);
    }
}
