using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The practice record: the fewest throws that cleared a rack.
/// </summary>
public class MatchController : MonoBehaviour
{
    public Text textRecord;

    public void CheckHighScore()
    {
        int record = PlayerPrefs.GetInt("PRACTICE_RECORD", 0);
        // 0 means no rack has been cleared yet.
        if (record == 0 || Touch.throwCount < record)
        {
            record = Touch.throwCount;
            PlayerPrefs.SetInt("PRACTICE_RECORD", record);
        }
        textRecord.text = "THROWS: " + Touch.throwCount + "\nRECORD: " + record;
    }
}
