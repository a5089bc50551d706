/*
 * Keeps one persistent instance that counts consecutive scoring throws and shows a growing streak
 * popup while the streak lasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboChecker : MonoBehaviour
{
    private int lastThrowCount;
    private static int combo;
    public static ComboChecker instance;

    void Start()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        // With no throws, -1 makes the first throw's check (1 − 1 = 0) fail, so a new round
        // restarts the streak.
        if (Touch.throwCount == 0)
        {
            lastThrowCount = -1;
        }
    }

    public void Score()
    {
        if (Touch.throwCount > 0)
        {
            // A streak continues only when this score comes on the throw right after the last
            // scoring one and not on the AI's turn. Otherwise combo restarts at 0 and becomes 1
            // below.
            if (Touch.throwCount - 1 == lastThrowCount && !AI.isAITurn)
            {
                PopupText.instance.ShowText(((combo + 1) + "x STREAK!"), Color.Lerp(Color.red, Color.black, (combo * 1.0f / 10.0f)), 1f + combo / 7f, false);
            }
            else
            {
                combo = 0;
            }
            lastThrowCount = Touch.throwCount;
            combo++;
        }
    }
}
