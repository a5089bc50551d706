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
        Data.Debug();
        Assert.Single(Debugger.text);

        Data.DeleteAllData();

        Assert.Null(Data.LoadObject("caps", "dat"));
    }
}
