/*
 * Drives AI matches through scripted text commands and checks turn handover, cup removal, the loss
 * and win screens and rematches, reading both the "show" output and the game's static counters and
 * flags. Each test boots the game, seeds the random generator, picks rules on the board and starts
 * the match. Some tests then set static state such as Touch.throwCount or AI.AIThrowCount
 * directly, so that a timed step can be checked without real throws.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AIMatchTests : GameTest
{
    // From the room to a started AI match: the rules board's sliders as typed, the tutorial closed.
    static string StartMatch(params string[] rules)
    {
        Game.Boot();
        // Seeding after the boot makes the AI's random draws repeat on every run, so exact cup and
        // throw counts can be asserted.
        Random.InitState(1);
        Play("wait 2", "tap ball", "click button_ai");
        Play(rules);
        // The "show" comes before the tutorial is closed, so the returned text still holds the
        // tutorial board, which ClearingTheAIsCups checks for text_tutorial.
        return Play("click button_play_ai", "show", "click button_tutorial_ok");
    }

    /// <summary>
    /// Only active objects count, so a removed cup drops out of this number and can be compared
    /// with the Cups counters.
    /// </summary>
    static int OnTable(string name) => Engine.AllObjects().Count(g => g.name == name && g.activeInHierarchy);

    [Fact]
    public void AWholeMatchAgainstTheAIEndsWhenItsOnlyThrowTakesTheLastCup()
    {
        // One cup, one throw each, an AI that does not miss: its one throw is its turn's last.
        string o = StartMatch("slide slider_cups 0", "slide slider_throws 1", "slide slider_difficulty 9");
        Assert.Contains("text_mode: AI MATCH", o);
        Assert.Contains("text_player_name: PLAYER'S TURN", o);
        Assert.Contains("text_throws: 1", o);

        // The short flick from y 100 to 130 leaves text_throws at 1, so it is not taken as a
        // throw; the long flick to 1000,1200 uses the one throw and misses, and the AI keeps its
        // cup.
        Assert.Contains("text_throws: 1", Play("throw 540 100 540 130", "show"));
        Assert.Contains("text_throws: 0", Play("throw 540 100 1000 1200", "show"));
        Assert.Equal(1, Cups.opponentCupCount);

        // Two seconds after the last throw the turn goes to the AI and the camera moves to the
        // defence view.
        o = Play("wait 2", "show");
        Assert.Contains("text_player_name: AI'S TURN", o);
        Assert.Contains("view: defence", o);

        // The AI's single throw takes the player's only cup, so the match ends as a loss with a
        // rematch prompt.
        o = Play("wait 3", "show");
        Assert.Equal((1, 0), (AI.AIThrowCount, Cups.ownCupCount));
        Assert.Contains("text_prompt: You lost... Rematch?", o);

        // A rematch rebuilds the one-cup table with the same rules and gives the first turn back
        // to the player.
        o = Play("click button_yes", "show");
        Assert.Contains("text_player_name: PLAYER'S TURN", o);
        Assert.Contains("table: 1 own cups, 1 opponent cups", o);
    }

    [Fact]
    public void TheTurnPassesTwoSecondsAfterThePlayersThrowsAndBackAfterTheAIs()
    {
        StartMatch();

        // The rule's full throw count is set directly; the turn must not pass at 1.5 seconds, only
        // after 2.1, when the player's throw count is reset to 0.
        Touch.throwCount = AIMatch.Rules.throws;
        Play("wait 1.5");
        Assert.True(AIMatch.isPlayerTurn);
        Assert.False(Touch.isEnabled);

        Play("wait 0.6");
        Assert.Equal((false, true, 0), (AIMatch.isPlayerTurn, AI.isAITurn, Touch.throwCount));

        // Once the AI's count is full its turn ends within 0.1 seconds, and 2.8 seconds later the
        // player's turn comes back with touch input on again.
        AI.AIThrowCount = AIMatch.Rules.throws;
        Play("wait 0.1");
        Assert.False(AI.isAITurn);
        Play("wait 2.8");
        Assert.Equal((true, 0, true), (AIMatch.isPlayerTurn, AI.AIThrowCount, Touch.isEnabled));
    }

    [Fact]
    public void ACupCountsOnceAndABounceRemovesItAndBounceRuleMinusOneOthers()
    {
        // A bounce rule of 3 means that a bounced ball removes the cup it lands in and two more.
        StartMatch("slide slider_bounce 3");

        // The second ball drops into the front cup while the first one's hit removes it, and
        // goes on to the next cup.
        Play("throw 540 100 540 1100", "throw 540 100 540 1100", "wait 2");
        Assert.Equal((4, 4), (Cups.opponentCupCount, OnTable("opponent_cup")));

        // Starting the flick higher makes the ball bounce: the opponent's count goes from 4 to 1,
        // that is the hit cup plus the two others set by the bounce rule.
        Play("throw 540 300 540 1100", "wait 2");
        Assert.Equal((1, 1), (Cups.opponentCupCount, OnTable("opponent_cup")));

        // An AI ball that bounced takes as many of the player's cups.
        AI.isAITurn = true;
        // isAITurn is true only while the copy is made, so the new ball is created during an AI
        // turn; the flag is cleared before any time passes, so the match's turn is left alone.
        Ball aiBall = Object.Instantiate(Engine.AllObjects().First(g => g.name == "AIBall")).GetComponent<Ball>();
        AI.isAITurn = false;
        aiBall.isThrown = aiBall.isBounce = true;
        // The ball is marked as thrown and bounced and is dropped 0.3 units above the first own
        // cup, so it falls into it.
        aiBall.transform.position = Engine.AllObjects().First(g => g.name == "own_cup").transform.position + Vector3.up * 0.3f;
        Assert.Contains("drunk view: 0.03", Play("wait 2", "show"));
        Assert.Equal((3, 3), (Cups.ownCupCount, OnTable("own_cup")));
    }

    [Fact]
    public void ClearingTheAIsCupsShowsTheWinScreenWhoseTapOffersARematch()
    {
        // With the cups slider at 0 the AI has one cup, and a single straight throw wins the
        // match.
        string o = StartMatch("slide slider_cups 0");
        Assert.Contains("text_tutorial:", o);

        o = Play("throw 540 100 540 1100", "wait 1", "show");
        Assert.Contains("text_winning: You won the game!", o);
        // A win ends the AI match until a rematch is chosen, after which isAIMatch is true again.
        Assert.False(AIMatch.isAIMatch);

        Assert.Contains("text_prompt: Rematch?", Play("tap table", "show"));
        o = Play("click button_yes", "show");
        Assert.DoesNotContain("text_winning", o);
        Assert.DoesNotContain("text_tutorial", o);
        Assert.Contains("text_player_name: PLAYER'S TURN", o);
        Assert.True(AIMatch.isAIMatch);

        // Winning again and answering no leads back to the menu board.
        Play("throw 540 100 540 1100", "wait 1", "tap table");
        o = Play("click button_no", "show");
        Assert.Contains("boards: board_menu", o);
    }
}
