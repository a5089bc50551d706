/*
 * Checks the Data save layer: named objects and arrays saved with a file type load back, and they
 * can be deleted by type or all together. A save under the same name replaces the earlier one in
 * the index. The last test starts the game as a separate process over a save folder whose
 * SavedDataInfo.dat cannot be read, and expects it to run, take free caps and show them without an
 * exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void SavedObjectsLoadBackAndDeleteByFileType()
    {
        Data.SaveObject("caps", new Currency.Caps { amount = 42 }, "dat");
        Data.SaveObjectArray("Table Textures", new[] { new Item { name = "Oak", isOwned = true } }, "dat");
        Data.SaveObject("note", "kept", "txt");

        Assert.Equal(42, ((Currency.Caps)Data.LoadObject("caps", "dat")).amount);
        Assert.True(Data.LoadObjectArray<Item>("Table Textures", "dat")[0].isOwned);

        // Only the "dat" entries go; the "txt" entry still loads, and Debugger.text still lists
        // it.
        Data.DeleteDataByFileType("dat");

        Assert.Null(Data.LoadObject("caps", "dat"));
        Assert.Null(Data.LoadObjectArray<Item>("Table Textures", "dat"));
        Assert.Equal("kept", Data.LoadObject("note", "txt"));
        Assert.Contains("note.txt", Debugger.text);
    }

    [Fact]
    public void DeleteAllDataRemovesEverythingSavedAndTheIndexKeepsNoDuplicates()
    {
        Data.SaveObject("caps", new Currency.Caps { amount = 1 }, "dat");
        Data.SaveObject("caps", new Currency.Caps { amount = 2 }, "dat");
        // Both saves used the name "caps", so the index lists exactly one entry.
        Data.Debug();
        Assert.Single(Debugger.text);

        Data.DeleteAllData();

        Assert.Null(Data.LoadObject("caps", "dat"));
    }

    [Fact]
    public void AGameStartedOverAnUnreadableIndexStillLoadsAndSaves()
    {
        // A fresh process, so that Data reads its index at its first use, as on the device.
        string folder = Path.Combine(Path.GetTempPath(), "cup-game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // Text that is not a valid index stands where the saved-data index would be.
        File.WriteAllText(Path.Combine(folder, "SavedDataInfo.dat"), "half written");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Game).Assembly.Location + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // The child process gets its save folder from this variable instead of the default path.
        start.Environment["PERSISTENT_DATA_PATH"] = folder;
        using Process game = Process.Start(start);
        // The commands go in one per line; closing the input ends the script, so ReadToEnd returns
        // once the game exits.
        game.StandardInput.Write("wait 3\nclick button_free_caps\nclick button_yes\nwait 1\nshow\n");
        game.StandardInput.Close();
        string o = game.StandardOutput.ReadToEnd();
        game.WaitForExit();

        Assert.DoesNotContain("exception", o);
        // The free caps reward shows as 320 caps on screen.
        Assert.Contains("text_caps: 320", o);
    }
}
