/*
 * Unit tests of TrickGameScore.CheckStarts on a level built in code with all six kinds of
 * objective. Level sets a vase to avoid, a bell to hit, at most 2 throws, angles between 10 and
 * 40, and a streak of 2. CheckStarts reads the static success flags, the throw count and angle on
 * Touch, and the streak. It writes order, one character per objective ('*' met, '-' missed), and a
 * star count. GetObjectiveTexts lists the objectives in the same order as the characters in order.
 */
using UnityEngine;
using Xunit;

public class TrickRulesTests : GameTest
{
    static TrickGameScore Level()
    {
        TrickGameScore level = new GameObject("level").AddComponent<TrickGameScore>();
        level.objectToAvoid = new GameObject("Vase");
        level.objectToHit = new GameObject("Bell");
        level.throws = 2;
        level.minAngle = 10;
        level.maxAngle = 40;
        level.streak = 2;
        return level;
    }

    [Fact]
    public void EachMetObjectiveAddsAStarInTheOrderOfItsText()
    {
        TrickGameScore level = Level();
        TrickGameScore.isObjectAvoidSucces = true;
        TrickGameScore.isObjectHitSucces = true;
        Touch.throwCount = 2;
        Touch.angle = 20;
        TrickGameScore.currentStreak = 2;

        level.CheckStarts();

        Assert.Equal("******", TrickGameScore.order);
        // Stars come to one more than the objectives met: 6 met gives 7, and in the next test 1
        // met gives 2.
        Assert.Equal(7, TrickGameScore.stars);
        Assert.Equal(new[] { "Don't hit Vase while scoring!", "Hit Bell while scoring!", "Score with 2 throws or less",
            "Score with angle over 10!", "Score with angle below 40!", "Score 2 cups in a row!" }, level.GetObjectiveTexts());
    }

    [Fact]
    public void MissedObjectivesAddNoStarButAStreakReachedEarlierInTheAttemptStillCounts()
    {
        TrickGameScore level = Level();
        TrickGameScore.isObjectAvoidSucces = false;
        TrickGameScore.isObjectHitSucces = false;
        Touch.throwCount = 3;
        Touch.angle = 5;
        TrickGameScore.currentStreak = 1;

        level.CheckStarts();

        // Trace: flags false fail the first two, 3 throws exceed 2, angle 5 is not over 10 but is
        // below 40, and streak 1 is short of 2, so only the fifth is met.
        Assert.Equal("----*-", TrickGameScore.order);
        Assert.Equal(2, TrickGameScore.stars);

        TrickGameScore.Retry();
        TrickGameScore.wasStreakSucces = true;
        // With wasStreakSucces set, the streak objective counts even though currentStreak is still
        // 1; after Retry the avoid objective also shows as met although nothing here sets its flag
        // back.
        level.CheckStarts();

        Assert.Equal("*---**", TrickGameScore.order);

        TrickGameScore.Retry();
        level.CheckStarts();

        // After a second Retry the streak objective is missed again, while the avoid and below-40
        // objectives stay met.
        Assert.Equal("*---*-", TrickGameScore.order);
    }
}
