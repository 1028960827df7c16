using UnityEngine;

public class RotateX : MonoBehaviour
{
    [SerializeField]
    private float speed;
    /// <summary>
    /// Kept as a field so the angle carries over between Update calls.
    /// </summary>
    private float angle;

    private void Update()
    {
    }
}
