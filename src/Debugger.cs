/*
 * Provides an on-screen log: any code adds lines through the static Log, and a Debugger in the
 * scene draws them with OnGUI. Lines appear newest first and numbered, and the "x" button clears
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Debugger : MonoBehaviour
{

    public int fontSize = 50;

    public static List<string> text;


    static Debugger()
    {
        text = new List<string>();
    }

    void OnGUI()
    {
        GUI.skin.label.fontSize = fontSize;
        GUI.skin.button.fontSize = fontSize;

        if (text.Count > 0)
        {
            // The box grows with the line count: with fontSize 50, each row is 60 pixels, so three
            // lines give 180.
            GUI.Box(new Rect(10, 10, Screen.width - 20, (fontSize + 10) * text.Count), string.Empty);
            if (GUI.Button(new Rect(Screen.width - 60, 10, fontSize, fontSize), "x"))
            {
                text.Clear();
            }

            // Row 0 shows the last added line, so numbering counts back from the newest.
            for (int i = text.Count - 1, row = 0; i >= 0; i--, row++)
            {

                GUI.Label(new Rect(20, 10 + row * (fontSize + 10), Screen.width - 40, fontSize + 10), (row + 1) + ": " + text[i]);
            }

        }
    }

    public static void Log(string t)
    {
        text.Add(t);
    }
}
