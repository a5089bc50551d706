/*
 * Plays local two-player matches through scripted commands. It checks that the turn passes only
 * after a player's throws are used and the delay runs out, that the camera moves to the throwing
 * player's end and back, that the aim help is mirrored for player 2, and who wins when either
 * side's cups are gone. Some steps set Touch.throwCount or the Cups counters directly instead of
 * throwing, so that each timed handover can be checked on its own.
 */
using UnityEngine;
using Xunit;

public class LocalMatchTests : GameTest
{
    /// <summary>
    /// Unlike the AI tests, "show" comes after the tutorial is closed, so the returned board is the
    /// match itself.
    /// </summary>
    static string StartMatch(params string[] settings)
    {
        Game.Boot();
        Play("wait 2", "tap ball", "click button_local");
        Play(settings);
        return Play("click button_play_local", "click button_tutorial_ok", "show");
    }

    /// <summary>
    /// Player 1 throws from the end with negative z, so this is true when the view is set for
    /// player 1.
    /// </summary>
    static bool ThrowViewAtNearEnd() =>
        Camera.main.transform.parent.GetComponent<CameraPositionController>().throwPosition.transform.position.z < 0;

    [Fact]
    public void TwoPlayersTakeTurnsFromTheirEndsUntilOneClearsTheOthersCups()
    {
        // Typed names show in upper case on the turn text ("ANNA'S TURN") and as typed in the win
        // text ("Anna won").
        string o = StartMatch("type input_player1 Anna", "type input_player2 Ben", "slide slider_local_throws 3", "slide slider_local_cups 0");
        Assert.Contains("table: 1 own cups, 1 opponent cups", o);
        Assert.Contains("text_mode: LOCAL MATCH", o);
        Assert.Contains("text_player_name: ANNA'S TURN", o);
        Assert.Contains("text_throws: 3", o);

        // Three missed throws use up Anna's count but keep her turn until the handover delay has
        // run.
        o = Play("throw 540 100 1000 1200", "throw 540 100 1000 1200", "throw 540 100 1000 1200", "show");
        Assert.Contains("ANNA'S TURN", o);
        Assert.Contains("text_throws: 0", o);

        // After the wait Ben gets a fresh count of 3, and the view moves to the far end.
        o = Play("wait 3", "show");
        Assert.Contains("text_player_name: BEN'S TURN", o);
        Assert.Contains("text_throws: 3", o);
        Assert.Contains("view: throw (far end)", o);

        Play("throw 540 100 1000 1200", "throw 540 100 1000 1200", "throw 540 100 1000 1200");
        o = Play("wait 3", "show");
        Assert.Contains("text_player_name: ANNA'S TURN", o);
        Assert.Contains("view: throw (near end)", o);

        // A straight throw from the near end takes Ben's single cup and wins the match for Anna.
        Assert.Contains("text_winning: Anna won the game!", Play("throw 540 100 540 1100", "wait 1", "show"));
        Assert.Contains("text_prompt: Rematch?", Play("tap table", "show"));
        o = Play("click button_no", "wait 1", "show");
        Assert.Contains("boards: board_menu", o);
        // Leaving for the menu puts the throw view back at player 1's end.
        Assert.True(ThrowViewAtNearEnd());
    }

    [Fact]
    public void ATurnPassesOnlyOnceItsThrowsAreUsedAndTheSecondPlayerWinsWithTheOwnCupsGone()
    {
        // Default settings: generic player names, 2 throws per turn and 6 cups per side.
        string o = StartMatch();
        Assert.Contains("text_player_name: PLAYER 1'S TURN", o);
        Assert.Contains("text_throws: 2", o);

        // With one of two throws used, even 3 seconds do not pass the turn.
        Touch.throwCount = 1;
        Play("wait 3");
        Assert.True(LocalMatch.isPlayerOneTurn);

        Touch.throwCount = 2;
        // At the full count the turn is kept at 1.5 seconds and passes after 2.1, with the count
        // reset, touch on and the view at the far end.
        Play("wait 1.5");
        Assert.True(LocalMatch.isPlayerOneTurn);
        o = Play("wait 0.6", "show");
        Assert.Contains("text_player_name: PLAYER 2'S TURN", o);
        Assert.Equal((0, true, false), (Touch.throwCount, Touch.isEnabled, ThrowViewAtNearEnd()));

        // Player 2 throws at the own cups; the win turns the view back to player 1's end.
        Cups.ownCupCount = 0;
        o = Play("wait 0.2", "show");
        Assert.Contains("text_winning: Player 2 won the game!", o);
        Assert.Equal((false, true, true), (LocalMatch.isLocalMatch, LocalMatch.isPlayerOneTurn, ThrowViewAtNearEnd()));

        // A rematch rebuilds both sides with 6 cups and starts again with player 1.
        o = Play("wait 2", "tap table", "click button_yes", "show");
        Assert.Contains("text_player_name: PLAYER 1'S TURN", o);
        Assert.Contains("table: 6 own cups, 6 opponent cups", o);

        // Emptying the opponent's side makes player 1 the winner after the same 0.2 seconds.
        Cups.opponentCupCount = 0;
        Assert.Contains("text_winning: Player 1 won the game!", Play("wait 0.2", "show"));
    }

    [Fact]
    public void TheAimHelpOfPlayerTwoLooksDownTheTableFromTheirEnd()
    {
        // With one throw per turn, each throw is followed by a handover during the 3-second wait.
        StartMatch("slide slider_local_throws 1");
        // Player 1's throw to the right, which the aim help bends onto a cup.
        Play("throw 540 100 600 1100", "wait 3");
        Assert.Equal(5, Cups.opponentCupCount);
        // Player 2's straight throw scores as player 1's does.
        Play("throw 540 100 540 1100", "wait 3");
        // Player 2's straight throw removes one of the own cups, 6 to 5, as player 1's did on the
        // other side.
        Assert.Equal(5, Cups.ownCupCount);
    }

    [Fact]
    public void LeavingOnTheSecondPlayersTurnGivesTheViewAndTheTurnBackToPlayerOne()
    {
        StartMatch();
        Touch.throwCount = 2;
        // 2.5 seconds are past the 2.1-second handover, so player 2 has the turn.
        Play("wait 2.5");
        Assert.False(LocalMatch.isPlayerOneTurn);
        // The drunk sway lets the view reach player 2's end and sways around it.
        Play("wait 3");
        Transform rig = Camera.main.transform.parent;
        // The camera rig must be within 0.05 units of player 2's throw position.
        Assert.InRange(Vector3.Distance(rig.position, rig.GetComponent<CameraPositionController>().throwPosition.transform.position), 0, 0.05f);

        // Going back to the menu gives the turn back to player 1 and turns the view to player 1's
        // end.
        Assert.Contains("view: menu", Play("back", "wait 2", "show"));
        Assert.True(LocalMatch.isPlayerOneTurn);
        Assert.True(ThrowViewAtNearEnd());
    }
}
