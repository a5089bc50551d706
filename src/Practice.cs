using UnityEngine;

/// <summary>
/// Practice: throw at a rack alone. Clearing it checks the record, shows it and sets up a new rack.
/// </summary>
public class Practice : MonoBehaviour
{
    public static bool isPractice;
    public GameObject record;

    Timeri t;

    public class Rules
    {
        public static int cups = 6;
        public static int bounceThrow = 1;
    }

    void Start()
    {
        t = new Timeri();
    }

    void Update()
    {
        if (isPractice)
        {
            GetComponent<UIController>().textThrows.text = Touch.throwCount + "";

            // The wait lets the last hit cup go before the new rack is made.
            if (Cups.opponentCupCount <= 0 && t.IsTime(1f))
            {
                GetComponent<MatchController>().CheckHighScore();
                record.GetComponent<MoveBackAndForth>().Show();
                Touch.throwCount = 0;
                GetComponent<Cups>().MakeCups(Rules.cups);
            }
        }
    }

    public void PlayButtonTap()
    {
        // Set before PlayMatch, which leaves the drunk view off in practice.
        isPractice = true;
        Touch.throwCount = 0;
        GetComponent<UIController>().textCurrentMode.text = "PRACTICE";
        record.GetComponent<MoveBackAndForth>().Hide();
        GetComponent<Menu>().PlayMatch();
        GetComponent<Cups>().MakeCups(Rules.cups);
    }
}
