/*
 * Drives the game through scripted Play commands to check an online match from the joining
 * device's side, and the create, back and cancel paths of the networking. Play runs its commands
 * in order and returns the text they print, and the assertions search that text. Network state is
 * read from NetworkManager.singleton and the static OnlineGame fields. The other device's actions
 * are simulated by calling OnlineGameManager.instance's methods directly. Each test calls
 * Game.Boot before its first Play.
 */
using UnityEngine.Networking;
using Xunit;

public class OnlineMatchTests : GameTest
{
    [Fact]
    public void ClientPlaysTheHostsRulesFromTheFarEndAndTheTurnPassesAfterTheRulesThrows()
    {
        Game.Boot();
        // The AI board's cups and throws sliders are moved before going back and joining online,
        // and the later assertions expect 3 cups a side and 2 throws per turn in the match that
        // follows.
        string o = Play("wait 2", "tap ball", "click button_ai", "slide slider_cups 1", "slide slider_throws 2",
            "click button_previous", "click button_online", "click button_find_match", "click button_join", "wait 1",
            "click button_tutorial_ok", "show");

        Assert.Contains("text_mode: ONLINE MATCH", o);
        Assert.Contains("table: 3 own cups, 3 opponent cups", o);
        Assert.Contains("view: defence (far end)", o);
        Assert.Contains("text_player_name: OPPONENT'S TURN", o);
        Assert.Contains("[button_angle] ANGLE (off)", o);
        Assert.Equal(2, OnlineGame.rules.throws);
        // The joining device is not player 1, so it starts on defence at the far end with the
        // angle button switched off.
        Assert.False(OnlineGame.isPlayer1);

        // The host (player 1) throws on the other device; the network delivers each throw here.
        for (int i = 0; i < OnlineGame.rules.throws; i++)
        {
            // One RpcThrow per allowed throw (rules.throws, here 2) uses up the other side's whole
            // turn, so after the wait the turn passes here with 2 throws left.
            OnlineGameManager.instance.RpcThrow();
        }
        o = Play("wait 3", "show");
        Assert.Contains("text_player_name: YOUR TURN", o);
        Assert.Contains("view: throw (far end)", o);
        Assert.Contains("text_throws: 2", o);
        Assert.DoesNotContain("ANGLE (off)", o);

        // This device's throws are relayed (CmdThrow -> RpcThrow) and counted. A swipe from above
        // the throw area throws nothing, and a tap there leaves the ball in flight.
        o = Play("throw 540 1500 540 100", "throw 540 100 540 1100", "throw 540 1500 540 1500", "wait 2", "show");
        // Of the three swipes only the second, from y 100 to y 1100, is counted, so throws left
        // drop from 2 to 1 and the table shows one cup fewer.
        Assert.Equal(1, OnlineGame.player1ThrowCount);
        Assert.Contains("text_throws: 1", o);
        Assert.Contains("table: 2 own cups, 3 opponent cups", o);
        // This second counted throw uses the last of the 2 throws, so the turn passes back and the
        // throw count returns to 0.
        o = Play("throw 540 300 540 1100", "wait 3", "show");
        Assert.Contains("text_player_name: OPPONENT'S TURN", o);
        Assert.Contains("view: defence (far end)", o);
        Assert.Equal(0, OnlineGame.player1ThrowCount);

        // The back key ends the match and stops the network, not just the view.
        o = Play("back", "wait 2", "show");
        Assert.Contains("view: menu", o);
        Assert.False(OnlineGame.isOnlineGame);
        Assert.False(NetworkManager.singleton.isNetworkActive);
    }

    [Fact]
    public void CreatingAMatchShowsTheWaitingBoardAndBackThereStopsTheHost()
    {
        Game.Boot();
        // Creating a match starts the network and shows the waiting board, but isOnlineGame stays
        // false while this device waits.
        string o = Play("wait 2", "tap ball", "click button_online", "click button_create_match", "click button_create", "show");

        Assert.Contains("boards: board_online_wait", o);
        Assert.True(NetworkManager.singleton.isNetworkActive);
        Assert.False(OnlineGame.isOnlineGame);

        // Back from the waiting board stops the network, so the join that follows starts from an
        // inactive network.
        Play("back", "wait 2");
        Assert.False(NetworkManager.singleton.isNetworkActive);
        o = Play("tap ball", "click button_online", "click button_find_match", "click button_join", "wait 1", "show");
        Assert.Contains("text_mode: ONLINE MATCH", o);

        // Cancelling the match stops the network on every side.
        OnlineGameManager.instance.CmdCancelMatch();
        // The wait gives the cancel time to take effect before the network state is checked.
        Play("wait 1");
        Assert.False(NetworkManager.singleton.isNetworkActive);
    }
}
