/*
 * Spins the object each frame at speed degrees per second about each axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    [SerializeField]
    private Vector3 speed;

    private void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
