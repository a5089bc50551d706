using System.Collections.Generic;

/// <summary>
/// The loot boxes held, at most three, one to a slot. Only one box unlocks at a time.
/// </summary>
public static class LootBoxManager
{
    public static List<LootBoxItem> lootboxes;
    public static bool isOpening;
    public static int openingLootboxIndex;

    static LootBoxManager()
    {
        LoadValues();
    }

    public static void LoadValues()
    {
        LootBoxItem[] saved = Data.LoadObjectArray<LootBoxItem>("lootboxes", "dat");
        lootboxes = saved == null ? new List<LootBoxItem>() : new List<LootBoxItem>(saved);
        isOpening = false;
        for (int i = 0; i < lootboxes.Count; i++)
        {
            if (lootboxes[i].readyTime > 0 && Tools.TimeLeft(lootboxes[i].readyTime) > 0)
            {
                isOpening = true;
                openingLootboxIndex = i;
            }
        }
    }

    public static void SaveValues()
    {
        Data.SaveObjectArray<LootBoxItem>("lootboxes", lootboxes.ToArray(), "dat");
    }

    /// <summary>
    /// The list index of the box in the slot, or -1 when the slot is empty.
    /// </summary>
    public static int GetIdByPosition(int position)
    {
        return lootboxes.FindIndex(l => l.position == position);
    }

    public static bool IsReadyByPosition(int position)
    {
        int id = GetIdByPosition(position);
        return id > -1 && lootboxes[id].readyTime > 0 && Tools.TimeLeft(lootboxes[id].readyTime) <= 0;
    }

    public static bool IsOpeningByPosition(int position)
    {
        return isOpening && GetIdByPosition(position) == openingLootboxIndex;
    }
}
