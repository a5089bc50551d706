/*
 * Checks the boot path from the loading screen into the room and the moves between the room's
 * boards.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheLoadingScreenShowsItsProgressAndLeadsToTheRoomMenu()
    {
        Game.Boot();
        string o = Play("wait 2", "show");

        int loading = o.IndexOf("loading 45%"), room = o.IndexOf("scene: Main Scene");
        // Loading 45% must come before 90%, and 90% before the main scene loads; o is passed so a
        // failure prints the whole output.
        Assert.True(loading >= 0 && loading < o.IndexOf("loading 90%") && o.IndexOf("loading 90%") < room, o);
        // Substring(room) limits these checks to output printed after the main scene loaded.
        Assert.Contains("boards: board_menu", o.Substring(room));
        Assert.Contains("title: MENU", o.Substring(room));
        Assert.Contains("in view: ball, Chalkboard, door, table", o);
    }

    [Fact]
    public void TheRoomMenuLeadsToThePlayAndMainBoardsAndBack()
    {
        Game.Boot();
        Play("wait 2");

        Assert.Contains("boards: board_play", Play("tap ball", "show"));
        Assert.Contains("boards: board_menu\n  view: menu", Play("back", "wait 1", "show"));
        Assert.Contains("boards: board_main", Play("tap Chalkboard", "show"));
        Assert.Contains("boards: board_play", Play("click button_play", "show"));
        Assert.Contains("boards: board_main", Play("click button_previous", "show"));
        Assert.Contains("boards: board_settings", Play("click button_settings", "show"));
        Assert.Contains("boards: board_menu\n  view: menu", Play("back", "wait 1", "show"));
        // Tapping an object that is not in the room prints a message instead of failing.
        Assert.Equal("there is no sofa in the room", Play("tap sofa").Trim());
    }
}
