using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A match between two devices. The host is player 1: it makes the rules and throws first from the
/// near end. A client takes the host's rules and plays from the other end.
/// </summary>
public class OnlineGame : MonoBehaviour
{
    public static OnlineGame instance;
    public static bool isOnlineGame;
    public static bool isPlayer1;
    /// <summary>
    /// Throws of the side in turn, counted on both devices through OnlineGameManager.RpcThrow.
    /// </summary>
    public static int player1ThrowCount;
    public static Rules rules;

    public GameObject topBar;
    private Text textPlayerName;
    private bool isPlayer1Turn;
    private bool isPlaying;
    private int lastThrowCount;
    Timeri t;

    [System.Serializable]
    public class Rules
    {
        public int cupRows;
        public int cups;
        public int throws;
        public string player1;
        public string player2;
        public int bounceThrow;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        t = new Timeri();
        textPlayerName = topBar.transform.Find("text_player_name").GetComponent<Text>();
    }

    void Update()
    {
        if (isOnlineGame && isPlaying)
        {
            // A new throw of this device is relayed, as TrickGameScore detects one.
            if (Touch.throwCount > lastThrowCount)
            {
                lastThrowCount = Touch.throwCount;
                OnlineGameManager.instance.CmdThrow();
            }

            if (player1ThrowCount >= rules.throws)
            {
                Touch.DisableTouch();
                GetComponent<Menu>().DisableChangeAngleButton();
                if (t.IsTime(2f))
                {
                    ChangeTurn();
                }
            }

            UpdateUI();
            CheckCups();
        }
    }

    /// <summary>
    /// The host passes no rules and makes them from the AI match rules and its name; a client gets
    /// the host's.
    /// </summary>
    public void StartGame(bool isClient, Rules rules)
    {
        if (!isClient)
        {
            rules = new Rules();
            rules.cupRows = AIMatch.Rules.cupRows;
            rules.cups = AIMatch.Rules.cups;
            rules.throws = AIMatch.Rules.throws;
            rules.bounceThrow = AIMatch.Rules.bounceThrow;
            rules.player1 = PlayerPrefs.GetString("PLAYER1", "Player 1");
            rules.player2 = string.Empty;
        }
        else if (!isOnlineGame || isPlayer1)
        {
            // The client plays from the other end; Menu.QuitGame turns the view back.
            GetComponent<CameraPositionController>().ChangeTurn();
        }

        OnlineGame.rules = rules;
        isPlayer1 = !isClient;
        isOnlineGame = true;
        isPlaying = true;
        isPlayer1Turn = true;
        player1ThrowCount = 0;
        lastThrowCount = 0;
        Touch.throwCount = 0;
        GetComponent<UIController>().textCurrentMode.text = "ONLINE MATCH";

        GetComponent<Menu>().PlayMatch();
        GetComponent<Cups>().MakeCups(rules.cups);
        SetTurn();
    }

    void ChangeTurn()
    {
        isPlayer1Turn = !isPlayer1Turn;
        player1ThrowCount = 0;
        lastThrowCount = 0;
        Touch.throwCount = 0;
        SetTurn();
    }

    void SetTurn()
    {
        if (isPlayer1Turn == isPlayer1)
        {
            PopupText.instance.ShowText("Your turn!", Color.white, 1.2f, true);
            GetComponent<CameraPositionController>().CameraModeToThrow();
            Touch.TouchModeToThrow();
            GetComponent<Menu>().EnableChangeAngleButton();
        }
        else
        {
            PopupText.instance.ShowText("Opponent's turn!", Color.white, 1.2f, true);
            GetComponent<CameraPositionController>().CameraModeToDefence();
            GetComponent<Touch>().TouchModeToBlock();
            GetComponent<Menu>().DisableChangeAngleButton();
        }
    }

    void UpdateUI()
    {
        GetComponent<UIController>().textThrows.text = (rules.throws - player1ThrowCount) + "";
        textPlayerName.text = isPlayer1Turn == isPlayer1 ? "YOUR TURN" : "OPPONENT'S TURN";
    }

    void CheckCups()
    {
        // Player 1 throws at the opponent cups, player 2 at the own cups.
        int myCups = isPlayer1 ? Cups.ownCupCount : Cups.opponentCupCount;
        int theirCups = isPlayer1 ? Cups.opponentCupCount : Cups.ownCupCount;
        if (theirCups <= 0)
        {
            isPlaying = false;
            GetComponent<WinAnimationController>().ShowWinAnimation("You", "");
        }
        else if (myCups <= 0)
        {
            isPlaying = false;
            GetComponent<Popup>().OpenPopup("You lost...", GetComponent<Menu>().QuitGame, null, true);
        }
    }

    public void MatchCancelled()
    {
        isOnlineGame = false;
        isPlaying = false;
        NotificationText.instance.ShowNotification("The match has ended.", "NOTE!");
    }
}
