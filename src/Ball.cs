using UnityEngine;

/// <summary>
/// The ball prefab's script: whose throw it is, whether it bounced on the table, and the first cup
/// it lands in.
/// </summary>
public class Ball : MonoBehaviour
{
    public bool isThrown;
    public bool isBounce;
    public bool isPlayer1Turn;

    bool isAIThrow;
    bool isScored;
    Timeri t;

    // Awake, at the throw itself: AIMatch ends the AI's turn in the frame of its last throw.
    void Awake()
    {
        t = new Timeri();
        isAIThrow = AI.isAITurn;
        if (LocalMatch.isLocalMatch)
        {
            isPlayer1Turn = LocalMatch.isPlayerOneTurn;
        }
        else if (OnlineGame.isOnlineGame)
        {
            isPlayer1Turn = OnlineGame.isPlayer1;
        }
        else
        {
            isPlayer1Turn = !AI.isAITurn;
        }
    }

    void Update()
    {
        // A thrown ball is cleared away after a few seconds, whether it scored or not.
        if (isThrown && t.IsTime(5f))
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "table")
        {
            isBounce = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Player 1 throws at the opponent cups, the other side at the own cups, as Cups.BallInCup
        // counts them. In a trick level only the player's own throws count.
        if (isScored || other.name != (isPlayer1Turn ? "opponent_cup" : "own_cup") || (TrickGame.isTrickGame && isAIThrow))
        {
            return;
        }
        isScored = true;
        GameObject rig = Camera.main.transform.parent.gameObject;
        rig.GetComponent<Cups>().BallInCup(this, other.gameObject);

        // A trick level keeps its cup for the next attempt.
        if (TrickGame.isTrickGame)
        {
            rig.GetComponent<TrickScorePopup>().Score();
        }
        else if (AIMatch.isAIMatch || LocalMatch.isLocalMatch || Practice.isPractice || OnlineGame.isOnlineGame)
        {
            // Only in a match, so the room's cups stay. Same delay as the bounce rule's extra cups
            // in Cups.DestroyRandomCup.
            Destroy(other.gameObject, 0.7f);
            // A hit cup catches no second ball while it goes.
            other.enabled = false;
            if (!isAIThrow)
            {
                DailyQuest.Score();
            }
        }
    }
}
