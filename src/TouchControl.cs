using UnityEngine;

/// <summary>
/// Reads gestures for CameraMovement. Each returns zero when there is none.
/// </summary>
public class TouchControl : MonoBehaviour
{
    public float longPressTime = 0.5f;
    float pressTime;

    public Vector3 Swipe()
    {
        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Moved)
        {
            return Input.touches[0].deltaPosition;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// The position of a single touch held still for longPressTime seconds.
    /// </summary>
    public Vector3 LongPress()
    {
        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Stationary)
        {
            pressTime += Time.deltaTime;
            if (pressTime >= longPressTime)
            {
                return Input.touches[0].position;
            }
        }
        else
        {
            pressTime = 0;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// How much the distance between two touches changed this frame; positive when spreading.
    /// </summary>
    public float PinchDistance()
    {
        if (Input.touchCount == 2)
        {
            UnityEngine.Touch a = Input.touches[0];
            UnityEngine.Touch b = Input.touches[1];
            float now = Vector2.Distance(a.position, b.position);
            float before = Vector2.Distance(a.position - a.deltaPosition, b.position - b.deltaPosition);
            return now - before;
        }
        return 0;
    }
}
