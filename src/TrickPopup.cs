using UnityEngine;

/// <summary>
/// Shown when a trick level's throws run out before it is completed.
/// </summary>
public class TrickPopup : MonoBehaviour
{
    /// <summary>
    /// The level's throws, set by TrickGameScore.
    /// </summary>
    public static int throwCount;
    public GameObject popupWindow;

    Timeri t;
    // Set once this attempt has ended (scored, or this popup shown), so that level select, which
    // closes the popups, does not bring it back.
    bool isDone;

    void Start()
    {
        t = new Timeri();
    }

    void Update()
    {
        // A new attempt (StartScene or Try again) starts with no throws made.
        if (Touch.throwCount == 0)
        {
            isDone = false;
            t.elapsed = 0;
        }
        if (GetComponent<TrickScorePopup>().popupWindow.activeSelf)
        {
            isDone = true;
        }
        if (TrickGame.isTrickGame && throwCount > 0 && Touch.throwCount >= throwCount && !isDone)
        {
            Touch.DisableTouch();
            // The last ball gets time to land before the level counts as failed.
            if (t.IsTime(3f))
            {
                isDone = true;
                popupWindow.SetActive(true);
            }
        }
    }
}
