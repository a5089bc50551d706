/*
 * Runs a match against the AI: StartAIMatch resets static turn flags and throw counters and builds
 * the cups, then each frame while isAIMatch is set Update refreshes the turn label and remaining
 * throws, hands the turn over once the current side has used Rules.throws, and ends the match when
 * either cup count reaches zero. State is shared through statics on this class, AI, Touch and
 * Cups, while sibling components on the same GameObject handle menus, camera and popups. Rules
 * holds the match settings, written by the slider callbacks and read by AI and StartAIMatch.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIMatch : MonoBehaviour
{
    public GameObject canvas;
    public GameObject topBar;

    private Text textCupsValue;
    private Text textThrowsValue;
    private Text textDifficultyValue;
    private Text textBounceValue;
    public static bool isPlayerTurn;
    public static bool isAIMatch;

    Timeri t1, t2;
    private Text textPlayerName;
    private Text textCurrentMode;
    private Slider sliderBounceThrowScore;
    private Slider sliderCups;
    private Slider sliderThrows;
    private Slider sliderDifficutly;

    /// <summary>
    /// Static settings shared across classes; defaults match a three-row, six-cup rack.
    /// </summary>
    public class Rules
    {
        public static int difficulty = 5;
        public static int cupRows = 3;
        public static int cups = 6;
        public static int throws = 4;
        public static int bounceThrow = 1;
    }


    // Start is called before the first frame update
    void Start()
    {
        InitializeValues();
    }

    // Update is called once per frame
    void Update()
    {
        if (isAIMatch)
        {
            UpdateUI();
            CheckThrows();
            CheckCups();
        }
    }

    void CheckThrows()
    {
        // Player out of throws: input is blocked right away and ChangeTurn follows once t1 reports
        // 2 seconds; ChangeTurn zeroes both counters, which ends this branch.
        if (AIMatch.Rules.throws - Touch.throwCount <= 0)
        {
            Touch.DisableTouch();
            GetComponent<Menu>().DisableChangeAngleButton();
            if (t1.IsTime(2f))
            {
                ChangeTurn();
            }
        }

        // AI out of throws: isAITurn is cleared each frame so no further throw starts, and the
        // turn passes after 2.8 seconds.
        if (AIMatch.Rules.throws - AI.AIThrowCount <= 0)
        {
            if (t2.IsTime(2.8f))
            {
                ChangeTurn();
            }
            AI.isAITurn = false;
        }

    }

    void CheckCups()
    {
        // Clearing isAIMatch stops Update from running this check again, so the popup opens once;
        // its buttons either rematch via StartAIMatch or quit and end the match.
        if (Cups.ownCupCount <= 0)
        {
            AI.isAITurn = false;
            GetComponent<DrunkEffect>().DeactivateDrunkMode();
            isAIMatch = false;
            GetComponent<Popup>().OpenPopup("You lost... Rematch?", StartAIMatch, delegate
            {
                GetComponent<Menu>().QuitGame();
                EndMatch();
            }, false);
        }

        if (Cups.opponentCupCount <= 0)
        {
            GetComponent<WinAnimationController>().ShowWinAnimation("You", "asd");
            EndMatch();
        }

        // last cup heartbeat
        if (Cups.opponentCupCount == 1)
        {
            // Called on every frame while one opponent cup is left, not just once.
            HearthBeat.instance.LastCup();
        }
    }

    void UpdateUI()
    {
        // Throws left for whichever side is on turn, e.g. Rules.throws 4 with 1 thrown shows 3.
        if (isPlayerTurn)
        {
            GetComponent<UIController>().textThrows.text= (AIMatch.Rules.throws - Touch.throwCount) + "";
            textPlayerName.text = "PLAYER'S TURN";
        }
        else
        {
            GetComponent<UIController>().textThrows.text = (AIMatch.Rules.throws - AI.AIThrowCount) + "";

            textPlayerName.text = "AI'S TURN";
        }
    }

    /// <summary>
    /// Swaps sides, switching camera and touch mode to attack or block, and zeroes both throw
    /// counters so CheckThrows starts the new turn fresh.
    /// </summary>
    void ChangeTurn()
    {
        isPlayerTurn = !isPlayerTurn;

        if (isPlayerTurn)
        {
            GetComponent<Menu>().EnableChangeAngleButton();

            PopupText.instance.ShowText("Player's turn!", Color.white, 1.2f, true);
            GetComponent<CameraPositionController>().CameraModeToThrow();
            Touch.TouchModeToThrow();
            AI.isAITurn = false;
        }
        else
        {
            PopupText.instance.ShowText("AI's turn!", Color.white, 1.2f, true);
            GetComponent<CameraPositionController>().CameraModeToDefence();
            GetComponent<Touch>().TouchModeToBlock();
            AI.isAITurn = true;
        }

        AI.AIThrowCount = 0;
        Touch.throwCount = 0;
    }

    /// <summary>
    /// Clearing isAIMatch stops Update's checks; clearing isAITurn stops AI throws.
    /// </summary>
    public void EndMatch()
    {
        GetComponent<DrunkEffect>().DeactivateDrunkMode();
        GetComponent<Menu>().EnableChangeAngleButton();
        isAIMatch = false;
        AI.isAITurn = false;
    }

    void QuitMatch()
    {

    }

    void InitializeValues()
    {
        t1 = new Timeri();
        t2 = new Timeri();

        //initialize values
        sliderCups = canvas.transform.Find("slider_cups").GetComponent<Slider>();
        sliderThrows = canvas.transform.Find("slider_throws").GetComponent<Slider>();
        sliderDifficutly = canvas.transform.Find("slider_difficulty").GetComponent<Slider>();
        sliderBounceThrowScore = canvas.transform.Find("slider_bounce").GetComponent<Slider>();
        textCupsValue = sliderCups.transform.Find("header/value").GetComponent<Text>();
        textThrowsValue = sliderThrows.transform.Find("header/value").GetComponent<Text>();
        textDifficultyValue = sliderDifficutly.transform.Find("header/value").GetComponent<Text>();
        textBounceValue = sliderBounceThrowScore.transform.Find("header/value").GetComponent<Text>();
        textCurrentMode = topBar.transform.Find("text_throws").GetComponent<Text>();
        textPlayerName = topBar.transform.Find("text_player_name").GetComponent<Text>();

        // Slider holds rows minus one, the inverse of OnCupsValuesChange, so three default rows
        // show as 2.
        sliderCups.value = Rules.cupRows - 1;
        sliderThrows.value = Rules.throws;
        sliderDifficutly.value = Rules.difficulty;
    }

    public void StartAIMatch()
    {
        isAIMatch = true;
        GetComponent<Menu>().EnableChangeAngleButton();
        // Player throws first; the AI waits until ChangeTurn.
        isPlayerTurn = true;
        AI.isAITurn = false;
        GetComponent<UIController>().textCurrentMode.text = "AI MATCH";

        Touch.throwCount = 0;
        AI.AIThrowCount = 0;

        GetComponent<Menu>().PlayMatch();
        GetComponent<Cups>().MakeCups(AIMatch.Rules.cups);
    }

    public void OnThrowsValueChange()
    {
        // Slider values are floored to whole numbers before storage.
        Rules.throws = Mathf.FloorToInt(sliderThrows.value);
        textThrowsValue.text = "" + Rules.throws;
    }

    public void OnDifficultyValueChange()
    {
        Rules.difficulty = Mathf.FloorToInt(sliderDifficutly.value);
        textDifficultyValue.text = "" + Rules.difficulty;
    }

    public void OnBounceThrowsValueChange()
    {
        Rules.bounceThrow = Mathf.FloorToInt(sliderBounceThrowScore.value);
        textBounceValue.text = "" + Rules.bounceThrow;
    }

    public void OnCupsValuesChange()
    {
        // Cups per rack is the triangular number of rows (1, 3, 6, 10, 15); rows outside 1 to 5
        // leave Rules.cups unchanged.
        Rules.cupRows = Mathf.FloorToInt(sliderCups.value) + 1;
        switch (AIMatch.Rules.cupRows)
        {
            case 1:
                textCupsValue.text = "1";
                Rules.cups = 1;
                break;
            case 2:
                textCupsValue.text = "3";
                Rules.cups = 3;
                
                
                break;
            case 3:
                textCupsValue.text = "6";
                Rules.cups = 6;
                
                
                break;
            case 4:
                textCupsValue.text = "10";
                Rules.cups = 10;
                
                
                break;
            case 5:
                textCupsValue.text = "15";
                Rules.cups = 15;
                break;
        }
    }
}
