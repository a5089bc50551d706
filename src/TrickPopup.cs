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

    void Start()
    {
        t = new Timeri();
    }

    void Update()
    {
        if (TrickGame.isTrickGame && throwCount > 0 && Touch.throwCount >= throwCount && !popupWindow.activeSelf)
        {
            Touch.DisableTouch();
            // The last ball gets time to land before the level counts as failed.
            if (t.IsTime(3f) && !GetComponent<TrickScorePopup>().popupWindow.activeSelf)
            {
                popupWindow.SetActive(true);
            }
        }
    }
}
