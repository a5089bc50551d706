/*
 * Checks practice mode through the UI: clearing a rack, the fewest-throws record, leaving
 * practice, and cup moves in the organize view. A separate test covers the door's quit prompt.
 * StartPractice boots the game, walks the menus into practice and dismisses the tutorial.
 * Practice.Rules.cups is set before StartPractice because the rack is built from it when practice
 * starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PracticeTests : GameTest
{
    static void StartPractice()
    {
        Game.Boot();
        Play("wait 2", "tap ball", "click button_practice", "click button_play_practice", "click button_tutorial_ok");
    }

    [Fact]
    public void ClearingTheRackShowsTheRecordAndSetsUpANewRack()
    {
        // One cup per rack means a single scoring throw clears it.
        Practice.Rules.cups = 1;
        StartPractice();
        string o = Play("wait 2", "show");
        Assert.Contains("text_mode: PRACTICE", o);
        Assert.DoesNotContain("drunk view", o);

        // The first throw ends at x 1000 and misses, the second goes straight up and scores, so
        // the rack clears on throw 2 and 2 is also the first record.
        Play("throw 540 100 1000 1200", "throw 540 100 540 1100");
        o = Play("wait 2", "show");
        Assert.Contains("text_record: THROWS: 2 / RECORD: 2", o);
        Assert.Contains("table: 1 own cups, 1 opponent cups", o);
        Assert.Contains("text_throws: 0", o);

        // The room's AI throws again, but the room's cups stay.
        o = Play("back", "wait 15", "show");
        Assert.DoesNotContain("text_record", o);
        // After leaving practice the room's table is back to 10 cups a side and the record text is
        // gone.
        Assert.Contains("table: 10 own cups, 10 opponent cups", o);
        Assert.False(Practice.isPractice);
    }

    [Fact]
    public void TheRecordIsTheFewestThrowsThatClearedARack()
    {
        // CheckHighScore is called on a bare MatchController whose only wired field is textRecord,
        // with the throw count set directly on Touch.
        MatchController records = new GameObject("rig").AddComponent<MatchController>();
        records.textRecord = new GameObject("text_record").AddComponent<Text>();

        // Trace: 5 throws sets the record to 5; 7 is more, so the record stays 5; 3 is fewer, so
        // it becomes 3 and is saved under PRACTICE_RECORD.
        foreach ((int throws, string shown) in new[] { (5, "THROWS: 5\nRECORD: 5"), (7, "THROWS: 7\nRECORD: 5"), (3, "THROWS: 3\nRECORD: 3") })
        {
            Touch.throwCount = throws;
            records.CheckHighScore();
            Assert.Equal(shown, records.textRecord.text);
        }
        Assert.Equal(3, PlayerPrefs.GetInt("PRACTICE_RECORD"));
    }

    [Fact]
    public void TheDoorsPopupQuitsOnYesOnly()
    {
        Game.Boot();
        Play("wait 2");

        Assert.Contains("text_prompt: Are you sure you want exit game?", Play("tap door", "show"));
        Play("click button_no");
        // Answering No closes the prompt and the game keeps running.
        Assert.False(Game.HasQuit);

        Assert.Contains("the game has quit", Play("tap door", "click button_yes"));
        Assert.True(Game.HasQuit);
    }

    [Fact]
    public void AnOrganizeDragMovesACupOnePlaceRightButNotOntoAnotherCup()
    {
        StartPractice();
        Assert.Contains("view: organize", Play("click button_organize", "wait 1", "show"));

        // The rack's first row is one cup, the next two: the front cup has room on its right, the
        // second row's left cup has its neighbour there.
        Transform rack = Engine.AllObjects().First(g => g.name == "organize_cups").transform;
        Vector3 front = rack.GetChild(0).position, left = rack.GetChild(1).position;
        foreach (Vector3 cup in new[] { front, left })
        {
            Vector3 p = Camera.main.WorldToScreenPoint(cup);
            // Each cup's world position is converted to screen pixels and dragged 200 pixels to
            // the right.
            Play($"throw {(int)p.x} {(int)p.y} {(int)p.x + 200} {(int)p.y}");
        }

        // The front cup moves exactly 0.1 along x with z unchanged, while the second row's left
        // cup stays where it was.
        Assert.Equal(front.x + 0.1f, rack.GetChild(0).position.x, 3);
        Assert.Equal(front.z, rack.GetChild(0).position.z, 3);
        Assert.Equal(left, rack.GetChild(1).position);
    }
}
