/*
 * Wiggles the object about its Y axis in short bursts. Once t2.IsTime(1f) returns true, it steps
 * +amount, −2·amount, then +amount on each t.IsTime(0.1f), which brings it back to the starting
 * yaw. It then waits for t2 again.
 */
using UnityEngine;

public class LootboxShake : MonoBehaviour
{
    private Timeri t,t2;
    private int dir;
    private float startYRotation;
    private bool isShake;
    private float speed = 1f;
    private float amount = 10f;

    void Start()
    {
        // Saved so OnDestroy can restore the yaw even if destruction happens in the middle of a
        // shake.
        startYRotation = transform.eulerAngles.y;
        t = new Timeri();
        t2 = new Timeri();
    }

    // Update is called once per frame
    void Update()
    {
        if(isShake == false)
        {
            if (t2.IsTime(1f))
            {
                isShake = true;
            }
        }

        if (isShake)
        {
            if (t.IsTime(0.1f))
            {
                // dir cycles 0→1→2→0. With amount 10 and a starting yaw of 0, the steps give 10,
                // then −10 (350), then 0.
                if (dir == 0)
                {
                    dir = 1;
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + amount, transform.eulerAngles.z);
                }
                else if (dir == 1)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 2 * amount, transform.eulerAngles.z);
                    dir = 2;
                }
                else if (dir == 2)
                {
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + amount, transform.eulerAngles.z);
                    dir = 0;
                    isShake = false;
                }
            }
        }
    }

    private void OnDestroy()
    {
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, startYRotation, transform.eulerAngles.z);
    }
}
