/*
 * Counts frames over windows of at least one real-time second and writes their average rate to the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    [SerializeField]
    private Text fpsText;
    private float time;
    private float seconds;
    private int frames;

    private void Awake()
    {
        time = Time.realtimeSinceStartup;
    }
    private void Update()
    {
        frames++;
        seconds = Time.realtimeSinceStartup - time;
        if (seconds < 1f) return;
        // For example, 75 frames over 1.25 seconds shows as 60 FPS.
        fpsText.text = $"{frames / seconds:0} FPS";
        time = Time.realtimeSinceStartup;
        frames = 0;
    }
}
