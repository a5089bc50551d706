/*
 * Computes once in Awake how far the screen aspect differs from 9:16; e.g. 1080x2160 gives 0.0625.
 */
using UnityEngine;

public class ControllingCameraAspectScript : MonoBehaviour
{
    public static float scaleheight;
    void Awake()
    {
        float targetaspect = 9.0f / 16.0f;
        float windowaspect = (float)Screen.width / Screen.height;

        scaleheight = ((targetaspect / windowaspect) - 1f) / 2f;
    }
}
