using UnityEngine;

/// <summary>
/// The loot boxes in the room: the daily challenge's reward box gets a slot and a briefcase, the
/// camera goes to a tapped box, and the open button unlocks a locked box or opens a ready one.
/// </summary>
public class LootBox : MonoBehaviour
{
    public GameObject briefcase;
    /// <summary>
    /// Where the briefcases of slots 0 to 2 stand in the room.
    /// </summary>
    public GameObject[] slots;
    public int unlockSeconds = 30;

    GameObject[] briefcases = new GameObject[3];
    int selectedPosition;

    void Start()
    {
        foreach (LootBoxItem item in LootBoxManager.lootboxes)
        {
            PlaceBriefcase(item.position);
        }
    }

    void Update()
    {
        if (LootBoxManager.isOpening && Tools.TimeLeft(LootBoxManager.lootboxes[LootBoxManager.openingLootboxIndex].readyTime) <= 0)
        {
            LootBoxManager.isOpening = false;
            RefreshMenu();
        }
    }

    void PlaceBriefcase(int position)
    {
        briefcases[position] = Instantiate(briefcase, slots[position].transform.position, slots[position].transform.rotation);
        // Menu taps the briefcase by this name.
        briefcases[position].name = "Lootbox" + (position + 1);
    }

    /// <summary>
    /// LootboxMenu rebuilds its slots when it is enabled.
    /// </summary>
    void RefreshMenu()
    {
        GetComponent<LootboxMenu>().enabled = false;
        GetComponent<LootboxMenu>().enabled = true;
    }

    /// <summary>
    /// Puts a box of a random type in the first free slot. Higher types give more caps and better
    /// odds.
    /// </summary>
    public void RandomizeLootBox()
    {
        int position = 0;
        while (LootBoxManager.GetIdByPosition(position) > -1)
        {
            position++;
        }

        LootBoxItem item = new LootBoxItem();
        item.type = Random.Range(0, 3);
        item.position = position;
        item.minCaps = 10 * (item.type + 1);
        item.macCaps = 30 * (item.type + 1);
        item.commonChance = 60 - 20 * item.type;
        item.rareChance = 25;
        item.epicChance = 10 + 10 * item.type;
        item.legeChance = 5 + 10 * item.type;
        LootBoxManager.lootboxes.Add(item);
        LootBoxManager.SaveValues();

        PlaceBriefcase(position);
        RefreshMenu();
        NotificationText.instance.ShowNotification("You got a loot box!", "DAILY CHALLENGE");
    }

    public void SelectLootbox1()
    {
        selectedPosition = 0;
        GetComponent<CameraPositionController>().CameraModeToLootbox1();
    }

    public void SelectLootbox2()
    {
        selectedPosition = 1;
        GetComponent<CameraPositionController>().CameraModeToLootbox2();
    }

    public void SelectLootbox3()
    {
        selectedPosition = 2;
        GetComponent<CameraPositionController>().CameraModeToLootbox3();
    }

    /// <summary>
    /// The open button: a ready box is opened and leaves the list; a locked one starts unlocking
    /// unless another box already is.
    /// </summary>
    public void OpenButtonTap()
    {
        int id = LootBoxManager.GetIdByPosition(selectedPosition);
        if (id < 0)
        {
            return;
        }

        if (LootBoxManager.IsReadyByPosition(selectedPosition))
        {
            GetComponent<OpenLootbox>().OpenLootBox(id, briefcases[selectedPosition]);
            // A shown item shrinks the briefcase away; with every item owned nothing would.
            Destroy(briefcases[selectedPosition], 6f);
            LootBoxManager.lootboxes.RemoveAt(id);
            if (LootBoxManager.openingLootboxIndex == id)
            {
                LootBoxManager.isOpening = false;
            }
            else if (LootBoxManager.openingLootboxIndex > id)
            {
                LootBoxManager.openingLootboxIndex--;
            }
        }
        else
        {
            if (!LootBoxManager.isOpening)
            {
                LootBoxManager.lootboxes[id].readyTime = Tools.TimeNowInSeconds() + unlockSeconds;
                LootBoxManager.isOpening = true;
                LootBoxManager.openingLootboxIndex = id;
            }
            if (LootBoxManager.openingLootboxIndex == id)
            {
                NotificationText.instance.ShowNotification("Ready in " + Tools.SecondsToTime(Tools.TimeLeft(LootBoxManager.lootboxes[id].readyTime)), "LOCKED");
            }
            else
            {
                NotificationText.instance.ShowNotification("Another loot box is being unlocked.", "NOTE!");
            }
        }
        LootBoxManager.SaveValues();
        RefreshMenu();
    }
}
