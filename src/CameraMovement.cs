/*
 * Rotates the camera about its vertical axis from horizontal swipes read from a sibling
 * TouchControl each LateUpdate, then keeps the local yaw within limitYRotationDegrees of zero. The
 * static isEnabled flag lets other scripts turn swipe rotation off.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public static bool isEnabled = true;

    private TouchControl tc;

    public int limitYRotationDegrees = 60;


    // Start is called before the first frame update
    void Start()
    {
        tc = GetComponent<TouchControl>();
    }

    private void LateUpdate()
    {
        UserInput();
    }

    public void ToggleChangeAngle()
    {

    }

    private void UserInput()
    {
        Vector3 pressPosition = tc.LongPress();
        if (tc.Swipe() != Vector3.zero && isEnabled)
        {
            Vector3 swipe = tc.Swipe();

            // Swipe x becomes degrees through a tangent, so 100 px gives tan(0.1)×100 ≈ 10°.
            // Positive x turns toward negative yaw.
            transform.Rotate(Vector3.down, Mathf.Tan(swipe.x / 1000f) * 100f);
            
            float y = 0f;

            // Yaw in (0,180) is clamped to [0.1, limit], and yaw above 180 to [360−limit, 360].
            // With limit 60, 75 becomes 60 and 290 becomes 300. Exactly 0 or 180 ends up as 0.
            if (transform.localEulerAngles.y > 0f && transform.localEulerAngles.y < 180f)
            {
                y = Mathf.Clamp(transform.localEulerAngles.y, 0.1f, limitYRotationDegrees);
            }
            else if (transform.localEulerAngles.y >= 0f && transform.localEulerAngles.y > 180f)
            {
                y = Mathf.Clamp(transform.localEulerAngles.y, 360 - limitYRotationDegrees, 360f);
            }

            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, y, 0);
        }
        else if (pressPosition != Vector3.zero)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(pressPosition);
            if (Physics.Raycast(ray, out hit))
            {
            }
        }

        if (tc.PinchDistance() != 0)
        {
        }
    }
}
