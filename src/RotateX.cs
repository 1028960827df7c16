/*
 * Spins about the local x axis at speed degrees per second, keeping the y and z rotation at zero.
 */
using UnityEngine;

public class RotateX : MonoBehaviour
{
    [SerializeField]
    private float speed;
    private float angle;

    private void Update()
    {
        angle = (angle + speed * Time.deltaTime) % 360f;
        transform.localRotation = Quaternion.Euler(angle, 0f, 0f);
    }
}
