/*
 * Opens a lootbox: rolls a rarity from the box's chances, draws a random item category and an item
 * of that rarity, then shows the item and awards caps. OpenLootBox runs the roll and retry loop.
 * RandomizeItem and the per-category methods pass their result back through the selected,
 * selectedItem and isAllowedItem fields. ShowItem is invoked 0.7 seconds later to spawn a preview,
 * fill the info bar, play a sound by rarity and add caps. A touch in the upper screen area or the
 * info bar's button, which also unlocks the item, ends in NextItem, which returns to the menu
 * through Menu.QuitGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLootbox : MonoBehaviour
{
    /// <summary>
    /// The third AudioSource on the main camera plays the reveal sound, so that camera needs at
    /// least three AudioSources.
    /// </summary>
    AudioSource aSource;

    public GameObject wallLootboxItem, floorLootboxItem, ballLootboxItem, tableLootboxItem, musicLootboxItem, cupLootboxItem;
    public AudioClip commonClip, rareClip, epicClip, legeClip;
    /// <summary>
    /// Starts as common; each Randomize method passes it to its collection.
    /// </summary>
    string rarity = "common";
    Item selected;
    LootBoxItem lootboxItem;
    GameObject selectedItem, selectedLootbox, itemShowing;
    public GameObject itemInfo;
    /// <summary>
    /// isShowing is true from ShowItem until NextItem. isAllowedItem is true when the last
    /// Randomize call returned an item.
    /// </summary>
    bool isShowing, isAllowedItem;

    Timeri t;
    /// <summary>
    /// Latches to true once t.IsTime(2f) returns true while an item is showing; until then touches
    /// cannot close the reveal.
    /// </summary>
    bool isTime;

    private void Start()
    {
        aSource = Camera.main.GetComponents<AudioSource>()[2];
        t = new Timeri();
    }

    // Update is called once per frame
    void Update()
    {
        if (isShowing && isTime && Input.touchCount > 0)
        {
            // Screen y is measured from the bottom edge, so only touches above 400 pixels call
            // NextItem.
            if (Input.touches[0].position.y > 400)
            {
                NextItem();
            }
        }

        if (isShowing && t.IsTime(2f))
        {
            isTime = true;
        }
    }

    void NextItem()
    {
        // Resets both flags, destroys the spawned preview, returns to the menu through
        // Menu.QuitGame and hides the info bar.
        isShowing = false;
        isTime = false;
        Destroy(itemShowing);
        this.GetComponent<Menu>().QuitGame();
        itemInfo.GetComponent<MoveBackAndForth>().Hide();
    }

    void ShrinkAndDestroy()
    {
        // Invoked by name 4 seconds after ShowItem to undo the mute from OpenLootBox, so renaming
        // this method breaks that Invoke call. It is separate from the ShrinkAndDestroy component
        // added to the box.
        this.GetComponent<VolumeController>().UnMuteVolume();
    }

    void ShowItem()
    {
        // Stays black only if the rarity matches none of the four names, and in that case the
        // previous clip is kept as well.
        string rarityColor = "black";

        // Caps are rolled once here; the same number is shown in the info bar and added to
        // Currency whether or not the button is pressed.
        int caps = RandomizeCaps();
        isShowing = true;
        if (selected.rarity == "common")
        {
            rarityColor = "cyan";
            aSource.clip = commonClip;
        }
        if (selected.rarity == "rare")
        {
            rarityColor = "orange";
            aSource.clip = rareClip;
        }
        else if (selected.rarity == "epic")
        {
            rarityColor = "purple";
            aSource.clip = epicClip;
        }
        else if (selected.rarity == "legendary")
        {
            rarityColor = "yellow";
            aSource.clip = legeClip;
        }

        // The preview copies the category template, whose material was set by its Randomize
        // method, and is placed at the lootbox's first child.
        itemShowing = GameObject.Instantiate(selectedItem);
        itemShowing.transform.position = selectedLootbox.transform.GetChild(0).transform.position;

        itemInfo.GetComponent<MoveBackAndForth>().Show();
        itemInfo.transform.Find("info_bar/title").GetComponent<Text>().text = "" + selected.type + ": <b>" + selected.name + "</b>";
        itemInfo.transform.Find("info_bar/rarity").GetComponent<Text>().text = "<color="+ rarityColor + ">(" + selected.rarity + ")</color>";
        itemInfo.transform.Find("info_bar/cost").GetComponent<Text>().text = "" + caps;

        // Listeners are removed first so repeated openings do not stack handlers on the same
        // button.
        itemInfo.transform.Find("info_bar/Button").GetComponent<Button>().onClick.RemoveAllListeners();
        itemInfo.transform.Find("info_bar/Button").GetComponent<Button>().onClick.AddListener
        (
            () =>
            {
                // Reads the selected field at click time and unlocks selected.index in the
                // collection matching its type string. A table texture also rebuilds the cups with
                // MakeCups(10).
                if (selected.type == "Floor texture")
                {
                    CustomizeController.texturesFloor.Unlock(selected.index, true);
                }
                if (selected.type == "Wall texture")
                {
                    CustomizeController.texturesWall.Unlock(selected.index, true);

                }
                if (selected.type == "Ball texture")
                {
                    CustomizeController.texturesBall.Unlock(selected.index, true);

                }

                if (selected.type == "Cup texture")
                {
                    CustomizeController.texturesCup.Unlock(selected.index, true);
                }

                if (selected.type == "Table texture")
                {
                    CustomizeController.texturesTable.Unlock(selected.index, true);
                    this.GetComponent<Cups>().MakeCups(10);
                }
                if (selected.type == "Soundtrack")
                {
                    CustomizeController.audios.Unlock(selected.index, true);
                }
                NotificationText.instance.ShowNotification(selected.name + " selected!", "SELECTED!");
                NextItem();
            }
        );

        // The volume is read from AudioSettings.effectVolume each time an item is shown.
        aSource.volume = AudioSettings.effectVolume;
        aSource.Play();
        selectedLootbox.AddComponent<ShrinkAndDestroy>();
        Currency.instance.AddCaps(caps);
        selectedLootbox.GetComponent<Animator>().Play("open", 0, 0);
        selectedLootbox.GetComponent<Briefcase>().Open();
        // Restores the sound 4 seconds after the box starts its open animation.
        Invoke("ShrinkAndDestroy", 4f);
    }

    int RandomizeCaps()
    {
        // Random.Range with ints leaves out the upper bound, hence the +1: minCaps 5 and macCaps
        // 10 give 5 to 10 inclusive.
        return Random.Range(lootboxItem.minCaps, lootboxItem.macCaps + 1);
    }
    int attemptCount = 0;

    /// <summary>
    /// Gives 0 to 99. Bands are cumulative: with commonChance 60 and rareChance 25, 0–59 is
    /// common and 60–84 is rare. A roll past every band keeps rarity from the previous box.
    /// </summary>
    void RollRarity()
    {
        int chance = Random.Range(0, 100);
        if (chance < lootboxItem.commonChance)
        {
            rarity = "common";
        }
        else if (chance - lootboxItem.commonChance < lootboxItem.rareChance)
        {
            rarity = "rare";
        }
        else if ((chance - lootboxItem.commonChance - lootboxItem.rareChance) < lootboxItem.epicChance)
        {
            // Example with chances 60, 25, 10 and 5: a roll of 92 gives 92 - 60 - 25 = 7, which is
            // below 10, so the rarity is epic.
            rarity = "epic";
        }
        else if ((chance - lootboxItem.commonChance - lootboxItem.rareChance - lootboxItem.epicChance) < lootboxItem.legeChance)
        {
            rarity = "legendary";
        }
    }

    public void OpenLootBox(int index, GameObject lootbox)
    {
        // As soon as opening starts, the open button is hidden and the box's LootboxShake is
        // removed.
        this.GetComponent<Menu>().HideOpenButton();
        // index selects the box's rarity chances and caps range from LootBoxManager.lootboxes.
        lootboxItem = LootBoxManager.lootboxes[index];
        Destroy(lootbox.GetComponent<LootboxShake>());
        RollRarity();

        
        // RandomizeItem increments attemptCount, so this stops after 1000 attempts even if every
        // category is exhausted, leaving selected null.
        do
        {
            RandomizeItem();
            // A null result means this category returned no item for the current rarity, so the
            // rarity is rolled again before the next attempt.
            if (selected == null)
            {
                isAllowedItem = false;
                RollRarity();
            }

        } while (!isAllowedItem && attemptCount < 1000);
        // Reset so the next box gets its own 1000 attempts and starts with isAllowedItem false.
        attemptCount = 0;
        isAllowedItem = false;
        

        
        selectedLootbox = lootbox;
        if (selected != null)
        {
            // ShowItem runs 0.7 seconds later, and the volume is muted now; the ShrinkAndDestroy
            // Invoke in ShowItem unmutes it.
            Invoke("ShowItem", 0.7f);
            this.GetComponent<VolumeController>().MuteVolume();
        }
        else
        {
            // With no item found, only a notification appears: no caps are awarded and the volume
            // is never muted.
            NotificationText.instance.ShowNotification("You have all items!", "NOTE!");
        }
    }

    void RandomizeItem()
    {
        attemptCount++;
        // Random.Range(0, 6) gives 0 to 5, one case per category, each equally likely;
        // selectedItem is set to the matching preview template.
        switch (Random.Range(0, 6))
        {
            case 0:
                RandomizeTextureToWall();
                selectedItem = wallLootboxItem;
                break;
            case 1:
                RandomizeTextureToFloor();
                selectedItem = floorLootboxItem;
                break;
            case 2:
                RandomizeTextureToBall();
                selectedItem = ballLootboxItem;
                break;
            case 3:
                RandomizeTextureToTable();
                selectedItem = tableLootboxItem;
                break;
            case 4:
                RandomizeSoundtrack();
                selectedItem = musicLootboxItem;
                break;
            case 5:
                RandomizeTextureToCup();
                selectedItem = cupLootboxItem;
                break;
        }
    }
    #region Randomize item methods
    void RandomizeTextureToWall()
    {
        // Each Randomize method asks one collection for an item of the current rarity. When an
        // item is returned, it sets the type string that ShowItem and the unlock handler match on,
        // and gives the preview template the item's material from file.
        selected = CustomizeController.texturesWall.RandomizeLootboxItem(rarity);
        if (selected != null)
        {
            isAllowedItem = true;
            selected.type = "Wall texture";
            wallLootboxItem.GetComponentInChildren<MeshRenderer>().material = (Material)CustomizeController.texturesWall.file[selected.index];
        }
        else
        {
            isAllowedItem = false;
        }
    }
    void RandomizeTextureToFloor()
    {
        selected = CustomizeController.texturesFloor.RandomizeLootboxItem(rarity);
        if (selected != null)
        {
            isAllowedItem = true;
            selected.type = "Floor texture";
            floorLootboxItem.GetComponentInChildren<MeshRenderer>().material = (Material)CustomizeController.texturesFloor.file[selected.index];
        }
        else
        {
            isAllowedItem = false;
        }
    }

    void RandomizeTextureToBall()
    {
        selected = CustomizeController.texturesBall.RandomizeLootboxItem(rarity);
        if (selected != null)
        {
            isAllowedItem = true;
            selected.type = "Ball texture";
            ballLootboxItem.GetComponentInChildren<MeshRenderer>().material = (Material)CustomizeController.texturesBall.file[selected.index];
        }
        else
        {
            isAllowedItem = false;
        }
    }

    void RandomizeTextureToTable()
    {
        selected = CustomizeController.texturesTable.RandomizeLootboxItem(rarity);
        if (selected != null)
        {
            isAllowedItem = true;
            selected.type = "Table texture";
            tableLootboxItem.GetComponentInChildren<MeshRenderer>().material = (Material)CustomizeController.texturesTable.file[selected.index];
        }
        else
        {
            isAllowedItem = false;
        }
    }

    void RandomizeTextureToCup()
    {
        selected = CustomizeController.texturesCup.RandomizeLootboxItem(rarity);
        if (selected != null)
        {
            isAllowedItem = true;
            selected.type = "Cup texture";
            cupLootboxItem.GetComponentInChildren<MeshRenderer>().material = (Material)CustomizeController.texturesCup.file[selected.index];
        }
        else
        {
            isAllowedItem = false;
        }
    }


    void RandomizeSoundtrack()
    {
        // Soundtracks have no material, so the music template is shown unchanged.
        selected = CustomizeController.audios.RandomizeLootboxItem(rarity);
        if (selected != null)
        {
            isAllowedItem = true;
            selected.type = "Soundtrack";
        }
        else
        {
            isAllowedItem = false;
        }
    }
    #endregion
}
