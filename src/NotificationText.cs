using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel that slides in with a header and a text, and slides out again after showTime seconds.
/// </summary>
public class NotificationText : MonoBehaviour
{
    public static NotificationText instance;
    public Text textHeader;
    public Text textNotification;
    public int showTime = 3;

    MoveBackAndForth panel;
    Timeri t;
    bool isShowing;

    void Start()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        panel = GetComponent<MoveBackAndForth>();
        t = new Timeri();
    }

    void Update()
    {
        if (isShowing && t.IsTime(showTime))
        {
            panel.Hide();
            isShowing = false;
        }
    }

    public void ShowNotification(string text, string header)
    {
        textHeader.text = header;
        textNotification.text = text;
        panel.Show();
        // A new notification gets the full time.
        t.elapsed = 0;
        isShowing = true;
    }
}
