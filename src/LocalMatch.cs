using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two players on one device. Each throws their throws, then the view turns to the other end.
/// </summary>
public class LocalMatch : MonoBehaviour
{
    public GameObject topBar;

    public static bool isLocalMatch;
    public static bool isPlayerOneTurn = true;

    private Text textPlayerName;
    private string player1, player2;
    private int throws;

    Timeri t;

    public class Rules
    {
        public static int cups = 6;
        public static int bounceThrow = 1;
    }

    void Start()
    {
        t = new Timeri();
        textPlayerName = topBar.transform.Find("text_player_name").GetComponent<Text>();
    }

    void Update()
    {
        if (isLocalMatch)
        {
            UpdateUI();
            CheckThrows();
            CheckCups();
        }
        else
        {
            // Menu.QuitGame turns the view back but not the turn, which the touch code reads in
            // every mode (aim help, angle).
            isPlayerOneTurn = true;
        }
    }

    void UpdateUI()
    {
        GetComponent<UIController>().textThrows.text = (throws - Touch.throwCount) + "";
        textPlayerName.text = (isPlayerOneTurn ? player1 : player2).ToUpper() + "'S TURN";
    }

    void CheckThrows()
    {
        // As in an AI match, the turn passes two seconds after the last throw.
        if (throws - Touch.throwCount <= 0)
        {
            Touch.DisableTouch();
            GetComponent<Menu>().DisableChangeAngleButton();
            if (t.IsTime(2f))
            {
                ChangeTurn();
            }
        }
    }

    void CheckCups()
    {
        // Player 1 throws at the opponent cups, player 2 at the own cups.
        if (Cups.ownCupCount <= 0)
        {
            GetComponent<WinAnimationController>().ShowWinAnimation(player2, "");
            EndMatch();
        }
        else if (Cups.opponentCupCount <= 0)
        {
            GetComponent<WinAnimationController>().ShowWinAnimation(player1, "");
            EndMatch();
        }
    }

    void ChangeTurn()
    {
        isPlayerOneTurn = !isPlayerOneTurn;
        Touch.throwCount = 0;
        GetComponent<CameraPositionController>().ChangeTurn();
        GetComponent<Menu>().EnableChangeAngleButton();
        if (isPlayerOneTurn)
        {
            GetComponent<DrunkEffect>().DrunkPlayer1();
        }
        else
        {
            GetComponent<DrunkEffect>().DrunkPlayer2();
        }
        PopupText.instance.ShowText((isPlayerOneTurn ? player1 : player2) + "'s turn!", Color.white, 1.2f, true);
        Touch.TouchModeToThrow();
    }

    public void PlayButtonTap()
    {
        player1 = PlayerPrefs.GetString("PLAYER1", "");
        player2 = PlayerPrefs.GetString("PLAYER2", "");
        // A name never typed, or typed empty.
        player1 = player1 == "" ? "Player 1" : player1;
        player2 = player2 == "" ? "Player 2" : player2;
        throws = PlayerPrefs.GetInt("NUMBER_OF_THROWS", 2);

        isLocalMatch = true;
        isPlayerOneTurn = true;
        Touch.throwCount = 0;
        GetComponent<UIController>().textCurrentMode.text = "LOCAL MATCH";

        GetComponent<Menu>().PlayMatch();
        GetComponent<Cups>().MakeCups(Rules.cups);
        PopupText.instance.ShowText(player1 + "'s turn!", Color.white, 1.2f, true);
    }

    /// <summary>
    /// Also turns the view back to player 1's end, so the next match or the room starts there.
    /// </summary>
    public void EndMatch()
    {
        if (!isPlayerOneTurn)
        {
            GetComponent<CameraPositionController>().ChangeTurn();
            isPlayerOneTurn = true;
        }
        GetComponent<DrunkEffect>().DeactivateDrunkMode();
        GetComponent<Menu>().EnableChangeAngleButton();
        isLocalMatch = false;
    }
}
