/*
 * On start, unparents all children, then turns ChangeAnglePosition to the main camera's yaw minus
 * 90 degrees.
 */
using UnityEngine;

public class DetachChildrens : MonoBehaviour
{

    public GameObject ChangeAnglePosition;
    public GameObject sampleBallPosition;

    // Use this for initialization
    void Start()
    {
        transform.DetachChildren();
        ChangeAnglePosition.transform.rotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y - 90, 0);

    }
}
