using Xunit;

public class LootBoxTests : GameTest
{
    [Fact]
    public void BoxesAreFoundBySlotAndReadyOnlyOnceUnlocked()
    {
        LootBoxManager.lootboxes.Add(new LootBoxItem { position = 2 });
        LootBoxManager.lootboxes.Add(new LootBoxItem { position = 0, readyTime = Tools.TimeNowInSeconds() + 60 });
        LootBoxManager.SaveValues();
        LootBoxManager.LoadValues();

        Assert.Equal((1, -1, 0), (LootBoxManager.GetIdByPosition(0), LootBoxManager.GetIdByPosition(1), LootBoxManager.GetIdByPosition(2)));
        Assert.False(LootBoxManager.IsReadyByPosition(2));
        Assert.False(LootBoxManager.IsReadyByPosition(0));
        Assert.True(LootBoxManager.isOpening);
        Assert.True(LootBoxManager.IsOpeningByPosition(0));
        Assert.False(LootBoxManager.IsOpeningByPosition(2));

        LootBoxManager.lootboxes[1].readyTime = Tools.TimeNowInSeconds() - 1;
        LootBoxManager.SaveValues();
        LootBoxManager.LoadValues();

        Assert.True(LootBoxManager.IsReadyByPosition(0));
        Assert.False(LootBoxManager.isOpening);
    }
}
