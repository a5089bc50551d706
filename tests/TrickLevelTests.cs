/*
 * Plays trick levels 1 and 2 through the UI: completion, stars and rewards, the out-of-throws
 * popup, reloads, home and back, the swipe lock and the angle views. Miss and Score both start at
 * (540, 100): Miss ends far to the side at x 1000, Score goes straight up to y 1100. StartLevel1
 * boots, opens level 1 and returns its first shown output.
 */
using UnityEngine;
using Xunit;

public class TrickLevelTests : GameTest
{
    const string Miss = "throw 540 100 1000 1200", Score = "throw 540 100 540 1100";

    static string StartLevel1()
    {
        Game.Boot();
        return Play("wait 2", "tap Chalkboard", "click button_trick", "click button_level1", "wait 1", "show");
    }

    [Fact]
    public void ScoringCompletesTheLevelWithStarsObjectivesAndRewardAndTryAgainRestartsIt()
    {
        Assert.Contains("text_throws_left: 5", StartLevel1());

        // The level: avoid the Vase, score within 2 throws, 50 caps. Four misses, then a score with
        // the last throw: no out-of-throws popup.
        string o = Play(Miss, Miss, Miss, Miss, Score, "wait 4", "show");
        Assert.Contains("text_title: LEVEL COMPLETE!", o);
        Assert.DoesNotContain("OUT OF THROWS!", o);
        // Scoring on the fifth throw meets the vase objective but not the 2-throw one, so one
        // objective is green, the second star glows and the third does not; the 50-cap reward
        // takes caps from 300 to 350.
        Assert.Contains("text_objectives: Don't hit Vase while scoring! [green] / Score with 2 throws or less [red]", o);
        Assert.Contains("star2: [glow_star]", o);
        Assert.Contains("star3: [no_star]", o);
        Assert.Contains("text_reward: +50", o);
        Assert.Contains("text_caps: 350", o);
        Assert.Contains("text_throws_left: 0", o);

        // The scene reloads; TrickGame resumes the saved level.
        o = Play("click button_try_again", "click button_yes", "wait 1", "show");
        Assert.Contains("view: camera_anchor", o);
        Assert.Contains("text_throws_left: 5", o);
        Assert.DoesNotContain("LEVEL COMPLETE!", o);
        Assert.True(Touch.isEnabled);
        // Scoring with the first throw after the restart turns the 2-throw objective green as
        // well.
        Assert.Contains("text_objectives: Don't hit Vase while scoring! [green] / Score with 2 throws or less [green]", Play(Score, "wait 2", "show"));
    }

    [Fact]
    public void OutOfThrowsShowsItsPopupLevelSelectStartsTheLevelAgainAndHomeReturnsToTheRoom()
    {
        StartLevel1();
        string o = Play(Miss, Miss, Miss, Miss, Miss, "wait 3", "show");
        Assert.Contains("text_title: OUT OF THROWS!", o);
        // With all 5 throws used up, touch input stays off while the popup is shown.
        Assert.False(Touch.isEnabled);

        o = Play("click button_level_select", "click button_yes", "wait 4", "show");
        Assert.Contains("panels: top_bar, left_side, right_side, levels_left, levels_right", o);
        Assert.DoesNotContain("OUT OF THROWS!", o);

        o = Play("click button_level1", "show");
        Assert.Contains("text_throws_left: 5", o);
        Assert.DoesNotContain("levels_left", o);
        Assert.True(Touch.isEnabled);

        o = Play("click button_home", "click button_yes", "wait 2", "show");
        Assert.Contains("boards: board_menu", o);
        Assert.Contains("view: menu", o);
        Assert.False(TrickGame.isTrickGame);
    }

    [Fact]
    public void LevelTwoFromLevelSelectCompletesOnlyOnItsStreakOfConsecutiveScores()
    {
        StartLevel1();
        string o = Play(Score, "wait 3", "click button_level_select", "click button_yes", "wait 3", "click button_level2", "wait 2", "show");
        // Level 2 gives 3 throws.
        Assert.Contains("text_throws_left: 3", o);
        Assert.Equal(1, TrickGame.currentThrows);
        Assert.False(TrickGame.instance.scenes[0].transform.GetChild(0).gameObject.activeSelf);

        // Throws 1 and 3 score, 2 misses; the level's cup stays for the next throw.
        o = Play(Score, "wait 1", Miss, "wait 1", Score, "wait 1", "show");
        // The miss between the two scores breaks the run, so the streak is 1 and the 2-in-a-row
        // level is not complete.
        Assert.Equal(1, TrickGameScore.currentStreak);
        Assert.DoesNotContain("LEVEL COMPLETE!", o);

        // Level 1 again, then level 2 again: each with its own throws and reward.
        Assert.Contains("text_throws_left: 5", Play("wait 3", "click button_level_select", "click button_yes", "wait 3", "click button_level1", "wait 2", "show"));
        Assert.Contains("text_reward: +50", Play(Score, "wait 4", "show"));
        o = Play("click button_level_select", "click button_yes", "wait 3", "click button_level2", "wait 2", Score, "wait 1", Score, "wait 1", "show");
        // Two scores in a row reach the streak of 2, turning that objective green for an 80-cap
        // reward.
        Assert.Equal(2, TrickGameScore.currentStreak);
        Assert.Contains("Score 2 cups in a row! [green]", o);
        Assert.Contains("text_reward: +80", o);
    }

    [Fact]
    public void HomeThenNoGivesTheThrowsBackAndTheAngleViewEasesBackToTheLevel()
    {
        StartLevel1();
        // Home then No returns to the level, and one Miss then leaves 4 of 5 throws.
        Assert.Contains("text_throws_left: 4", Play("click button_home", "click button_no", Miss, "show"));

        string o = Play("click button_trick_angle", "wait 2", "throw 300 500 300 900", "show");
        Assert.Contains("view: trick_change_angle", o);
        // One 400-pixel vertical swipe in the trick angle view sets 7°.
        Assert.Contains("text_angle: 7°", o);
        Play("click button_trick_angle");
        // The camera turns back the short way: it never rolls further than it was.
        float roll = Camera.main.transform.eulerAngles.z;
        // A roll below 25° or above 335° means the camera is within 25° of level either way round.
        Assert.True(roll < 25 || roll > 335, "roll " + roll);
        Assert.Contains("view: camera_anchor", Play("wait 3", "show"));
    }

    [Fact]
    public void TheBackKeyLeavesALevelAsHomeDoesAndTheRoomsAIScoresNothingInIt()
    {
        StartLevel1();
        // The room's AI throwing while a level is on.
        AI.isAITurn = true;
        Assert.DoesNotContain("LEVEL COMPLETE!", Play("wait 8", "show"));

        string o = Play("back", "wait 10", "show");
        Assert.Contains("view: menu", o);
        // Leaving with the back key adds no caps: they stay at the starting 300.
        Assert.Contains("text_caps: 300", o);
        Assert.False(TrickGame.isTrickGame);
    }

    [Fact]
    public void WithTheSwipeLockOffASwipeTurnsTheViewInsteadOfThrowing()
    {
        StartLevel1();
        string o = Play("click button_swipe_lock", "throw 540 300 900 400", "show");
        Assert.Contains("view: camera_anchor turned", o);
        // With the lock off the swipe only turns the view and no throw is used.
        Assert.Contains("text_throws_left: 5", o);

        // Turning the lock back on makes the same kind of swipe a throw again, so one Miss costs a
        // throw.
        Assert.Contains("text_throws_left: 4", Play("click button_swipe_lock", Miss, "show"));
    }

    [Fact]
    public void TheAngleSetInTheSideViewIsUsedByTheNextThrow()
    {
        Game.Boot();
        // An AI match is started here because the change_angle view belongs to the normal game,
        // not to a trick level.
        Play("wait 2", "tap ball", "click button_ai", "click button_play_ai", "wait 1", "click button_tutorial_ok", "wait 1");

        string o = Play("click button_angle", "throw 300 500 300 900", "throw 300 500 300 900", "throw 300 500 300 900", "show");
        Assert.Contains("view: change_angle", o);
        // Three 400-pixel vertical swipes in this view reach 17°.
        Assert.Contains("text_angle: 17°", o);

        // At 0° this throw hits the front cup; at 17° it flies over the cups.
        o = Play("click button_angle", "wait 1", Score, "wait 2", "show");
        Assert.Contains("view: throw (near end)", o);
        Assert.Equal(17, Touch.angle);
        Assert.Equal(1, Touch.throwCount);
        // The angle stays at 17, one throw is counted, and the opponent still has 6 cups, so the
        // throw missed.
        Assert.Equal(6, Cups.opponentCupCount);
    }
}
