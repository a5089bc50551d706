/*
 * Follows loot boxes from the daily challenge to an item. Finishing a challenge level grants a
 * box, which then unlocks on a timer and opens to a random item whose rarity comes from cumulative
 * percentage bands. The tests also cover the three-slot limit, boxes opened when every item is
 * owned, and how boxes, the selected item and challenge progress are kept over a restart or reset
 * on a new day. Boxes are reached through the LootBox component on the camera's parent rig, and
 * MakeReady moves a box's unlock time into the past so that the wait can be skipped.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LootAndChallengeTests : GameTest
{
    static LootBox Boxes => Camera.main.transform.parent.GetComponent<LootBox>();

    static void MakeReady(int id)
    {
        // A ready time one second in the past makes the box count as ready, as LootBoxTests
        // checks.
        LootBoxManager.lootboxes[id].readyTime = Tools.TimeNowInSeconds() - 1;
    }

    [Fact]
    public void TheChallengesLastCupGivesABoxThatUnlocksAndOpensToAnItem()
    {
        // With 14 cups already counted before the boot, one scored cup reaches the 15 of challenge
        // level 1.
        PlayerPrefs.SetInt("quest_cups", 14);
        Game.Boot();
        UnityEngine.Random.InitState(3);
        Play("wait 4", "tap ball", "click button_practice", "click button_play_practice", "click button_tutorial_ok");

        string o = Play("throw 540 100 540 1100", "wait 2", "show");
        Assert.Contains("text_notification: You got a loot box!", o);
        o = Play("back", "wait 2", "tap ball", "show");
        Assert.Contains("text_title: Daily Challenge Level 2", o);
        Assert.Contains("text_activity: 0/30", o);
        Assert.Contains("text_bottom: LOCKED", o);

        o = Play("back", "wait 2", "tap Lootbox1", "click button_open", "show");
        Assert.Contains("text_header: LOCKED", o);
        // Opening a locked box starts a 30-second unlock, shown as 29 or 30 depending on when the
        // clock ticks.
        Assert.Matches("text_notification: Ready in 00:00:(29|30)", o);
        // A few seconds later the challenge board counts down in the 20 to 39 second range that
        // the pattern allows.
        Assert.Matches("text_bottom: 00:00:[23]\\d", Play("back", "wait 2", "tap ball", "show"));
        MakeReady(0);
        Assert.Contains("text_bottom: OPEN", Play("wait 1", "show"));

        // The caps before opening; afterwards they must have grown by exactly the item's cost.
        int caps = Currency.newAmount;
        o = Play("back", "wait 2", "tap Lootbox1", "click button_open", "wait 1", "show");
        // Group 2 is the item's name and group 4 its cost; both are used below.
        Match item = Regex.Match(o, @"title: (\w+ texture|Soundtrack): (\w+)\s+rarity: \((common|rare|epic|legendary)\)\s+cost: (\d+)");
        Assert.True(item.Success, o);
        Assert.Equal(caps + int.Parse(item.Groups[4].Value), Currency.newAmount);
        // An opened box leaves both the in-memory list and the saved "lootboxes" array.
        Assert.Empty(LootBoxManager.lootboxes);
        Assert.Empty(Data.LoadObjectArray<LootBoxItem>("lootboxes", "dat"));

        o = Play("click item_info/info_bar/Button", "show");
        Assert.Contains("text_notification: " + item.Groups[2].Value + " selected!", o);

        // The selected item is kept over a restart.
        Game.Boot();
        Play("wait 4");
        // After the reboot, one of the six item lists must have the won item selected.
        Assert.Contains(new[] { CustomizeController.texturesTable, CustomizeController.texturesWall, CustomizeController.texturesFloor, CustomizeController.texturesBall, CustomizeController.texturesCup, CustomizeController.audios },
            items => items.SelectedItem().name == item.Groups[2].Value);
    }

    [Fact]
    public void TheRarityIsRolledInCumulativeBands()
    {
        Game.Boot();
        Play("wait 4");
        Boxes.SelectLootbox1();
        // With chances of 60, 25, 10 and 5 the bands are cumulative: rolls 0 to 59 are common, 60
        // to 84 rare, 85 to 94 epic and 95 to 99 legendary; each case sits on a band's edge.
        foreach ((int roll, string rarity) in new[] { (59, "common"), (60, "rare"), (84, "rare"), (85, "epic"), (94, "epic"), (95, "legendary") })
        {
            // Each pass adds a fresh box in index 0, since opening removes the previous one.
            Boxes.RandomizeLootBox();
            LootBoxItem box = LootBoxManager.lootboxes[0];
            (box.commonChance, box.rareChance, box.epicChance, box.legeChance) = (60, 25, 10, 5);
            MakeReady(0);
            // The roll is the first draw of the open button.
            int seed = 0;
            // Seeds are tried until the first Range(0, 100) draw equals the wanted roll, and then
            // that seed is set again so that OpenButtonTap's first draw repeats it.
            do
            {
                UnityEngine.Random.InitState(++seed);
            } while (UnityEngine.Random.Range(0, 100) != roll);
            UnityEngine.Random.InitState(seed);
            Boxes.OpenButtonTap();

            Assert.Contains("rarity: (" + rarity + ")", Play("wait 1", "show"));
        }
    }

    [Fact]
    public void WithThreeBoxesHeldTheChallengeWaitsAndTheNextBoxTakesTheFreedSlot()
    {
        Game.Boot();
        Play("wait 4");
        // Three boxes fill every slot.
        for (int i = 0; i < 3; i++)
        {
            Boxes.RandomizeLootBox();
        }
        DailyQuest.cupCount = 14;
        // With every slot full neither score counts: the activity stays at 14/15 and the board
        // asks for a box to be opened.
        DailyQuest.Score();
        DailyQuest.Score();

        string o = Play("tap ball", "show");
        Assert.Equal(3, LootBoxManager.lootboxes.Count);
        Assert.Contains("text_activity: 14/15", o);
        Assert.Contains("text_bottom: OPEN LOOTBOX TO MAKE ROOM FOR ANOTHER!", o);

        MakeReady(1);
        // Opening the box in the second slot frees it, and the six-second wait lets the briefcase
        // leave the table.
        Play("back", "wait 2", "tap Lootbox2", "click button_open", "back", "wait 6");
        DailyQuest.Score();
        o = Play("wait 1", "show");
        // The box granted by the now-counted score goes into the freed slot 1 and is the third
        // list entry.
        Assert.Equal(2, LootBoxManager.GetIdByPosition(1));
        Assert.Contains("in view: ball, Chalkboard, door, table, Lootbox1, Lootbox2, Lootbox3", o);
        Assert.Contains("Daily Challenge Level 2", Play("tap ball", "show"));
    }

    [Fact]
    public void WithEveryItemOwnedABoxGivesNothingAndItsBriefcaseGoes()
    {
        Game.Boot();
        Play("wait 4");
        foreach (CustomizeController.ItemHandler items in new[] { CustomizeController.texturesTable, CustomizeController.texturesWall, CustomizeController.texturesFloor, CustomizeController.texturesBall, CustomizeController.texturesCup, CustomizeController.audios })
        {
            // Every item in all six lists is unlocked, so a box has nothing left to give.
            for (int i = 0; i < items.file.Length; i++)
            {
                items.Unlock(i);
            }
        }
        Boxes.RandomizeLootBox();
        MakeReady(0);
        int caps = Currency.newAmount;

        string o = Play("tap Lootbox1", "click button_open", "show");
        Assert.Contains("text_notification: You have all items!", o);
        Assert.Empty(LootBoxManager.lootboxes);
        // The box is used up without an item, and the caps do not change.
        Assert.Equal(caps, Currency.newAmount);
        Assert.DoesNotContain("Lootbox1", Play("back", "wait 5.5", "show"));
        // No item plays its sound, so the music is not turned down.
        Assert.Equal(AudioSettings.musicVolume, Camera.main.GetComponents<AudioSource>()[0].volume);
    }

    [Fact]
    public void BoxesAndProgressAreKeptOverARestartAndANewDayStartsTheChallengeAgain()
    {
        Game.Boot();
        Play("wait 4");
        // At 15 cups the next score completes challenge level 1.
        DailyQuest.cupCount = 15;
        Play("wait 1", "tap Lootbox1", "click button_open");
        DailyQuest.Score();

        // A new start of the program: LootBoxManager's static constructor loads the saved boxes.
        LootBoxManager.LoadValues();
        Game.Boot();
        string o = Play("wait 4", "show", "tap ball", "show");
        Assert.Contains("in view: ball, Chalkboard, door, table, Lootbox1", o);
        // After the restart the box is back with its unlock countdown still running, along with
        // level 2 and its progress.
        Assert.Matches("text_bottom: 00:00:[23]\\d", o);
        Assert.Contains("text_title: Daily Challenge Level 2", o);
        Assert.Contains("text_activity: 1/30", o);

        // A saved challenge day in the past makes the next boot start a new day at level 1 with
        // 0/15, while the held box stays.
        PlayerPrefs.SetString("quest_day", "2000-01-01");
        LootBoxManager.LoadValues();
        Game.Boot();
        o = Play("wait 4", "tap ball", "show");
        Assert.Contains("text_title: Daily Challenge Level 1", o);
        Assert.Contains("text_activity: 0/15", o);
        Assert.Contains("Lootbox1", o);
    }
}
