/// <summary>
/// A loot box the player holds. Saved with Data through LootBoxManager.
/// </summary>
[System.Serializable]
public class LootBoxItem
{
    public int type;            // index of the box's sprite
    public long readyTime;      // seconds as Tools.TimeNowInSeconds; 0 until unlocking starts
    public int minCaps;
    public int macCaps;
    public int commonChance;
    public int rareChance;
    public int epicChance;
    public int legeChance;
    public int position;        // slot in the room, 0 to 2
}
