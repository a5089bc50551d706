using UnityEngine;
using Xunit;

public class CustomizationTests : GameTest
{
    [Fact]
    public void ALockedLookIsPreviewedThenBoughtWithCapsWhenAffordable()
    {
        Game.Boot();
        Play("wait 4", "tap table", "pick dropdown_customize 4");

        string o = Play("click button_right", "show");
        Assert.Contains("cups 01Blue_common", o);
        Assert.Contains("locked_icon: [lock]", o);
        Assert.Contains("[Button] Buy", o);
        o = Play("click button_right", "click button_right", "click Button", "show");
        Assert.Contains("title: Chrome", o);
        Assert.Contains("text_prompt: Do you want to buy this item for 150 Caps?", o);

        o = Play("click button_yes", "wait 3", "show");
        Assert.Contains("[Button] Owned (off)", o);
        Assert.DoesNotContain("locked_icon", o);
        Assert.Contains("text_caps: 150", o);
        Assert.Equal(150, ((Currency.Caps)Data.LoadObject("caps", "dat")).amount);
        Assert.True(Data.LoadObjectArray<Item>("Cup Textures", "dat")[3].isOwned);

        o = Play("click button_right", "show");
        Assert.Contains("cups 04Gold_legendary", o);
        Assert.Contains("[Button] Not enough Caps (off)", o);
        // Leaving reverts the locked preview to the look last chosen, and the shop shows that look again.
        o = Play("back", "wait 2", "tap table", "wait 1", "show");
        Assert.Contains("cups 03Chrome_epic", o);
        Assert.Contains("title: Chrome", o);
        Assert.Contains("[Button] Owned (off)", o);
        Assert.Contains("text_caps: 150", o);

        // Stepping onto an owned look chooses it; a locked one after it reverts to that look.
        o = Play("click button_right", "click button_right", "back", "wait 2", "tap table", "wait 1", "show");
        Assert.Contains("cups 00Red_common", o);

        // Another entry and back: the look and the selection are the saved ones, not the locked preview.
        o = Play("click button_right", "pick dropdown_customize 0", "pick dropdown_customize 4", "show");
        Assert.Contains("cups 00Red_common", o);
        Assert.Contains("title: Red", o);
        Assert.Contains("[Button] Owned (off)", o);
    }

    [Fact]
    public void ASavedChoicePastTheLoadedLooksFallsBackToTheFirstAndALockedPreviewRevertsToIt()
    {
        Data.SaveObject("Cup Textures index", 9, "dat");
        Game.Boot();
        Play("wait 4", "tap table", "pick dropdown_customize 4", "click button_right");

        Assert.Contains("cups 00Red_common", Play("back", "wait 2", "tap table", "wait 1", "show"));
    }
}
