/*
 * Drives a three-slot lootbox panel. On enable it caches each slot's bottom label, shows each
 * occupied slot's type sprite with an OPEN or LOCKED label, and hides empty slots. While a lootbox
 * is opening, Update overwrites the matching slot's label every frame with its countdown. Taps on
 * a slot reach the sibling Menu only when that slot holds a lootbox. Slot state is read from the
 * static LootBoxManager, so the icons and labels refresh only on re-enable, while the countdown
 * updates every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootboxMenu : MonoBehaviour
{
    /// <summary>
    /// Slot objects. Each needs a child named text_bottom that has a Text, and its first child
    /// carries the lootbox Image.
    /// </summary>
    public GameObject lootbox1;
    public GameObject lootbox2;
    public GameObject lootbox3;

    /// <summary>
    /// Indexed by lootbox type, so it needs an entry for every type value in use.
    /// </summary>
    public Sprite[] sprites;

    /// <summary>
    /// Filled by InitializeValues from OnEnable, which runs before the first Update reads them.
    /// </summary>
    private Text lootbox1Text, lootbox2Text, lootbox3Text;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (LootBoxManager.isOpening)
        {
            // All three checks read the same openingLootboxIndex, so only the slot whose position
            // holds the opening lootbox gets the countdown.
            if (LootBoxManager.IsOpeningByPosition(0))
            {
                // Remaining time is readyTime minus now, in whole seconds.
                lootbox1Text.text = Tools.SecondsToTime(LootBoxManager.lootboxes[LootBoxManager.openingLootboxIndex].readyTime - Tools.TimeNowInSeconds());
            }
            if (LootBoxManager.IsOpeningByPosition(1))
            {
                lootbox2Text.text = Tools.SecondsToTime(LootBoxManager.lootboxes[LootBoxManager.openingLootboxIndex].readyTime - Tools.TimeNowInSeconds());

            }
            if (LootBoxManager.IsOpeningByPosition(2))
            {
                lootbox3Text.text = Tools.SecondsToTime(LootBoxManager.lootboxes[LootBoxManager.openingLootboxIndex].readyTime - Tools.TimeNowInSeconds());

            }
        }



    }

    private void OnEnable()
    {
        InitializeValues();
    }

    /// <summary>
    /// A position id of -1 or less marks an empty slot, so taps on empty slots do nothing.
    /// </summary>
    public void Lootbox1Tap()
    {
        if (LootBoxManager.GetIdByPosition(0) > -1)
        {
            GetComponent<Menu>().LootBox1Tap();
        }
    }

    public void Lootbox2Tap()
    {
        if (LootBoxManager.GetIdByPosition(1) > -1)
        {
            GetComponent<Menu>().LootBox2Tap();
        }
    }

    public void Lootbox3Tap()
    {
        if (LootBoxManager.GetIdByPosition(2) > -1)
        {
            GetComponent<Menu>().LootBox3Tap();
        }
    }

    /// <summary>
    /// Rebuilds every slot's visuals from LootBoxManager. A slot shown by an earlier refresh is
    /// hidden again when its position is now empty.
    /// </summary>
    void InitializeValues()
    {
        lootbox1Text = lootbox1.transform.Find("text_bottom").GetComponent<Text>();
        lootbox2Text = lootbox2.transform.Find("text_bottom").GetComponent<Text>();
        lootbox3Text = lootbox3.transform.Find("text_bottom").GetComponent<Text>();

        if (LootBoxManager.lootboxes.Count > 0)
        {
            // Each pass handles exactly one slot, so slots 0, 1 and 2 are each refreshed once, in
            // order.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    if (LootBoxManager.GetIdByPosition(0) > -1)
                    {
                        lootbox1Text.gameObject.SetActive(true);
                        lootbox1.transform.GetChild(0).gameObject.SetActive(true);
                        // For example, a lootbox of type 2 at position 0 shows sprites[2].
                        lootbox1.transform.GetChild(0).GetComponent<Image>().sprite = sprites[LootBoxManager.lootboxes[LootBoxManager.GetIdByPosition(0)].type];
                        // Ready lootboxes get a green rich-text OPEN label. Others read LOCKED
                        // until Update replaces the text of the one that is opening.
                        if (LootBoxManager.IsReadyByPosition(0))
                        {
                            lootbox1Text.text = "<color=#ADFF2F>OPEN</color>";
                        }
                        else
                        {
                            lootbox1Text.text = "LOCKED";
                        }
                    }
                    else
                    {
                        lootbox1Text.gameObject.SetActive(false);
                        lootbox1.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }

                if (i == 1)
                {
                    if (LootBoxManager.GetIdByPosition(1) > -1)
                    {
                        lootbox2Text.gameObject.SetActive(true);
                        lootbox2.transform.GetChild(0).gameObject.SetActive(true);
                        lootbox2.transform.GetChild(0).GetComponent<Image>().sprite = sprites[LootBoxManager.lootboxes[LootBoxManager.GetIdByPosition(1)].type];

                        if (LootBoxManager.IsReadyByPosition(1))
                        {
                            lootbox2Text.text = "<color=#ADFF2F>OPEN</color>";
                        }
                        else
                        {
                            lootbox2Text.text = "LOCKED";
                        }
                    }
                    else
                    {
                        lootbox2Text.gameObject.SetActive(false);
                        lootbox2.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }

                if (i == 2)
                {
                    if (LootBoxManager.GetIdByPosition(2) > -1)
                    {
                        lootbox3Text.gameObject.SetActive(true);
                        lootbox3.transform.GetChild(0).gameObject.SetActive(true);
                        lootbox3.transform.GetChild(0).GetComponent<Image>().sprite = sprites[LootBoxManager.lootboxes[LootBoxManager.GetIdByPosition(2)].type];

                        if (LootBoxManager.IsReadyByPosition(2))
                        {
                            lootbox3Text.text = "<color=#ADFF2F>OPEN</color>";
                        }
                        else
                        {
                            lootbox3Text.text = "LOCKED";
                        }
                    }
                    else
                    {
                        lootbox3Text.gameObject.SetActive(false);
                        lootbox3.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }

            }
        }
        else
        {
            // With no lootboxes at all, every label and image is hidden without querying
            // positions.
            lootbox1Text.gameObject.SetActive(false);
            lootbox1.transform.GetChild(0).gameObject.SetActive(false);
            lootbox2Text.gameObject.SetActive(false);
            lootbox2.transform.GetChild(0).gameObject.SetActive(false);
            lootbox3Text.gameObject.SetActive(false);
            lootbox3.transform.GetChild(0).gameObject.SetActive(false);
        }
        
    }
}
