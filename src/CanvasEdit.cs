/*
 * Caches a Font loaded from the Resources path "font" at start.
 */
using UnityEngine;

public class CanvasEdit : MonoBehaviour
{
    public GameObject canvas;
    Font font;

    void Start()
    {
        font = (Font)Resources.Load("font");
    }
}
