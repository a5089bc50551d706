/*
 * Checks LootBoxManager's slot lookups, the unlock state and the time format on boxes that are
 * saved and loaded back. It then plays through three held boxes, where only one may unlock at a
 * time and opening a ready box does not reset the timer of the box that is unlocking.
 */
using UnityEngine;
using Xunit;

public class LootBoxTests : GameTest
{
    [Fact]
    public void BoxesAreFoundBySlotAndReadyOnlyOnceUnlocked()
    {
        // List order and slot differ on purpose: index 0 sits in slot 2, and index 1 sits in slot
        // 0 with an unlock ending 60 seconds from now.
        LootBoxManager.lootboxes.Add(new LootBoxItem { position = 2 });
        LootBoxManager.lootboxes.Add(new LootBoxItem { position = 0, readyTime = Tools.TimeNowInSeconds() + 60 });
        LootBoxManager.SaveValues();
        LootBoxManager.LoadValues();

        // Lookup by slot gives the list index, and -1 for an empty slot.
        Assert.Equal((1, -1, 0), (LootBoxManager.GetIdByPosition(0), LootBoxManager.GetIdByPosition(1), LootBoxManager.GetIdByPosition(2)));
        // A box whose unlock was never started is not ready, and a box whose unlock is still
        // running is opening but not ready.
        Assert.False(LootBoxManager.IsReadyByPosition(2));
        Assert.False(LootBoxManager.IsReadyByPosition(0));
        Assert.True(LootBoxManager.isOpening);
        Assert.True(LootBoxManager.IsOpeningByPosition(0));
        Assert.False(LootBoxManager.IsOpeningByPosition(2));

        // Once the unlock time is in the past, the box is ready and no box is opening any more.
        LootBoxManager.lootboxes[1].readyTime = Tools.TimeNowInSeconds() - 1;
        LootBoxManager.SaveValues();
        LootBoxManager.LoadValues();

        Assert.True(LootBoxManager.IsReadyByPosition(0));
        Assert.False(LootBoxManager.isOpening);
        // 3720 seconds is 1 hour and 2 minutes.
        Assert.Equal("01:02:00", Tools.SecondsToTime(3720));
    }

    [Fact]
    public void OneBoxUnlocksAtATimeAndKeepsItsTimerWhenAnEarlierBoxIsOpened()
    {
        Game.Boot();
        Play("wait 4");
        for (int i = 0; i < 3; i++)
        {
            Camera.main.transform.parent.GetComponent<LootBox>().RandomizeLootBox();
        }
        LootBoxManager.lootboxes[0].readyTime = Tools.TimeNowInSeconds() - 1;

        // Slot 1 already holds a ready box, so opening Lootbox2 starts its 30-second unlock.
        Assert.Matches("Ready in 00:00:(29|30)", Play("tap Lootbox2", "click button_open", "show"));
        string o = Play("back", "wait 2", "tap Lootbox3", "click button_open", "show");
        // A second unlock is refused while one is running, and the third box's ready time stays at
        // 0.
        Assert.Contains("text_notification: Another loot box is being unlocked.", o);
        Assert.Equal(0, LootBoxManager.lootboxes[2].readyTime);

        // Opening the ready box in slot 0 removes it, and the box in slot 1 keeps unlocking.
        Play("back", "wait 2", "tap Lootbox1", "click button_open", "back", "wait 2");
        Assert.True(LootBoxManager.IsOpeningByPosition(1));
        // The board must show slot 2's countdown, then slot 3 still locked.
        Assert.Matches(@"text_bottom: 00:00:[23]\d\s+\[slot3\]\s+icon: \[\w+\]\s+text_bottom: LOCKED", Play("tap ball", "show"));
    }
}
