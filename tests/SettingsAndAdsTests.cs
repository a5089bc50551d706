/*
 * Checks sound settings and their saving, the reset-all-data flow, the caps-for-an-ad offer, when
 * ads and the tutorial appear, and the on-screen log. SoundBoard is the shared command list that
 * opens the sound board from the room's Chalkboard. Volumes reads the main camera's first two
 * AudioSources. Saved state is read back through PlayerPrefs and Data.LoadObject. The ad's outcome
 * is forced by setting Advertisement.result.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class SettingsAndAdsTests : GameTest
{
    static readonly string[] SoundBoard = { "wait 4", "tap Chalkboard", "click button_settings", "click button_sound" };

    static (float music, float background) Volumes()
    {
        AudioSource[] sources = Camera.main.GetComponents<AudioSource>();
        // Volumes needs at least two AudioSources on the camera; by the assertions index 0 follows
        // the music slider and index 1 the background slider.
        return (sources[0].volume, sources[1].volume);
    }

    [Fact]
    public void TheVolumeSlidersSetTheSoundsShowTheirValuesAndAreKept()
    {
        Game.Boot();
        Play(SoundBoard);
        string o = Play("slide slider_music 100", "slide slider_effects 30", "slide slider_background 20", "show");
        // Trace: music 100 gives 0.5 and background 20 gives 0.1, both half of value/100, while
        // effects 30 gives 0.3, the full value/100.
        Assert.Equal((0.5f, 0.1f), Volumes());
        Assert.Equal(0.3f, AudioSettings.effectVolume, 4);
        Assert.Contains("value: 100", o);

        // Booting again and reopening the board checks that the slider values and volumes are
        // restored from saved settings.
        Game.Boot();
        Play(SoundBoard);
        o = Play("show");
        Assert.Matches("slider_music = 100\\s+header: MUSIC\\s+value: 100", o);
        Assert.Matches("header: EFFECTS\\s+value: 30", o);
        Assert.Matches("header: BACKGROUND\\s+value: 20", o);
        Assert.Equal((0.5f, 0.1f), Volumes());
        Assert.Equal(0.3f, AudioSettings.effectVolume, 4);
    }

    [Fact]
    public void ResetAllDataAsksThenWipesTheSavesAndRestartsFromTheLoadingScreen()
    {
        Game.Boot();
        Play(SoundBoard);
        // Before the reset, saved data is created to be wiped: a music volume, a loot box, a caps
        // change of -100 and a daily quest score.
        Play("slide slider_music 100", "click button_previous", "click button_advanced");
        Camera.main.transform.parent.GetComponent<LootBox>().RandomizeLootBox();
        Currency.instance.AddCaps(-100);
        DailyQuest.Score();
        Play("wait 2");

        string o = Play("click button_reset_all", "show");
        Assert.Contains("text_prompt: Resetting all data will make game restart. Continue?", o);
        Play("click button_no", "wait 1");
        // Answering No keeps every saved value: music stays 0.5 and the one loot box remains.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MUSIC_VOLUME"));
        Assert.Single(LootBoxManager.lootboxes);

        // The MusicController is kept from before the reset to check that the same instance
        // survives the scene restart.
        MusicController music = MusicController.instance;
        o = Play("click button_reset_all", "click button_yes", "wait 4", "show");
        Assert.True(music);
        Assert.Same(music, MusicController.instance);
        Assert.Contains("scene: Loading Screen", o);
        Assert.DoesNotContain("Lootbox1", o);
        // After the wipe the caps are back to 300, the save files and quest key are gone, and
        // music volume returns to 0.25.
        Assert.Contains("text_caps: 300", o);
        Assert.Empty(LootBoxManager.lootboxes);
        Assert.Null(Data.LoadObject("caps", "dat"));
        Assert.Null(Data.LoadObjectArray<LootBoxItem>("lootboxes", "dat"));
        Assert.False(PlayerPrefs.HasKey("quest_cups"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MUSIC_VOLUME"));
    }

    [Fact]
    public void TheCapsOfferGives20CapsOnlyForAnAdWatchedToTheEnd()
    {
        Game.Boot();
        string o = Play("wait 4", "click button_free_caps", "show");
        Assert.Contains("text_prompt: Watch an add and gain 20 Caps?", o);
        o = Play("click button_yes", "wait 1", "show");
        Assert.Contains("(an ad is shown)", o);
        // Caps start at 300, so a fully watched ad shows 320.
        Assert.Contains("text_caps: 320", o);

        // With the result forced to Skipped the ad still shows, but no caps are added and the
        // saved amount stays 320.
        Advertisement.result = ShowResult.Skipped;
        o = Play("click button_free_caps", "click button_yes", "wait 1", "show");
        Assert.Contains("(an ad is shown)", o);
        Assert.Contains("text_caps: 320", o);
        Assert.Equal(320, ((Currency.Caps)Data.LoadObject("caps", "dat")).amount);

        // A trick level's reward is kept when HOME reloads the scene before it is counted up.
        o = Play("tap Chalkboard", "click button_trick", "click button_level1", "wait 1", "throw 540 100 540 1100", "wait 0.5",
            "click button_home", "click button_yes", "wait 2", "show");
        // Level 1's 50-cap reward on top of 320 gives 370.
        Assert.Contains("text_caps: 370", o);
    }

    [Fact]
    public void AnAdIsShownOnceOnTheWayBackAfterTheFiftiethThrowAndTheTutorialOnlyOnTheFirstMatch()
    {
        Game.Boot();
        string[] practice = { "tap ball", "click button_practice", "click button_play_practice", "show" };
        Play("wait 4");
        Assert.Contains("[button_tutorial_ok]", Play(practice));
        // 48 throws counted directly, plus the practice throw below, make 49: no ad yet.
        for (int i = 0; i < 48; i++)
        {
            ThrowCounter.Score();
        }

        Assert.DoesNotContain("an ad", Play("click button_tutorial_ok", "throw 540 100 540 1000", "back", "wait 2"));
        // The tutorial appeared on the first practice start and not on the second.
        Assert.DoesNotContain("[button_tutorial_ok]", Play(practice));
        string o = Play("throw 540 100 540 1000", "back", "wait 2", "tap ball", "back", "wait 2");
        // The 50th throw triggers exactly one ad on the way back; the later back from the play
        // board shows none.
        Assert.Single(Regex.Matches(o, "an ad is shown"));
    }

    [Fact]
    public void TheScreenLogShowsNewestFirstAndItsXClearsIt()
    {
        Game.Boot();
        Play("wait 4");
        Debugger.Log("first");
        Debugger.Log("second");

        // The newest message is numbered 1, so "second" is listed before "first".
        Assert.Matches("screen log: 1: second\\s+screen log: 2: first", Play("wait 0.1", "show"));
        Assert.DoesNotContain("screen log", Play("click x", "show"));
        // The x button also empties Debugger.text, not just the display.
        Assert.Empty(Debugger.text);
    }
}
