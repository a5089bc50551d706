/*
 * Writes an OnlineGame.Rules through the network writer and reads it back, checking every field,
 * including an empty player name and a negative bounceThrow.
 */
using UnityEngine.Networking;
using Xunit;

public class NetworkCodeTests : GameTest
{
    [Fact]
    public void RulesRoundTripFieldForField()
    {
        OnlineGame.Rules rules = new OnlineGame.Rules { cupRows = 3, cups = 6, throws = 2, player1 = "Anna", player2 = "", bounceThrow = -1 };
        NetworkWriter writer = new NetworkWriter();

        Unity.GeneratedNetworkCode._WriteRules_OnlineGame(writer, rules);
        // The written bytes go into a new reader, so reading starts at the first field.
        OnlineGame.Rules read = Unity.GeneratedNetworkCode._ReadRules_OnlineGame(new NetworkReader(writer.ToArray()));

        Assert.Equal((3, 6, 2, "Anna", "", -1), (read.cupRows, read.cups, read.throws, read.player1, read.player2, read.bounceThrow));
    }
}
