/*
 * Lets the player step through assets in six categories, preview each one in the scene, and buy
 * items that are locked. Each ItemHandler loads every asset in one Resources folder and pairs it
 * by position with a persisted Item record that holds the name, rarity and ownership. It also
 * keeps a browsing index next to a saved index, and only the saved one is written to storage.
 * CustomizeController builds the six handlers in Awake, fills the dropdown, and routes the up,
 * down and buy actions to the handler picked by the dropdown entry. An Update*UI method must run
 * before UpdateBuyButton, because the button state depends on the price it sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Random = UnityEngine.Random;

/// <summary>
/// Persisted record for one asset, saved as one array per folder through Data.SaveObjectArray.
/// Records are matched to assets by position, so items[i] describes file[i].
/// </summary>
[System.Serializable]
public class Item
{
    public string name;//Name of Item
    public string type;//Type of Item
    public bool isOwned;//if the Item is in Player Inventory
    public bool isInUse;//if the Item is in Use
    public string rarity;//string value of Rarity. for example "common", "rare","epic", or "legendary"
    public int index;//for hold the Item's index number in list

}

/// <summary>
/// The handlers are static, so other code can reach the current selections; LoadValues replaces all
/// of them each time this component wakes.
/// </summary>
public class CustomizeController : MonoBehaviour
{

    /// <summary>
    /// Owns one category. index is the asset being previewed and may point at an unowned item;
    /// savedIndex is the last owned pick and is the only index written to storage, under the key
    /// folder + " index".
    /// </summary>
    public class ItemHandler
    {
        /// <summary>
        /// Set when the last step landed on an unowned item; cleared when an owned item is reached
        /// or CheckLockedState reverts the preview.
        /// </summary>
        public bool isLocked = false; //locked state
        public string folder = ""; //folder for item type
        /// <summary>
        /// The order Resources.LoadAll returns here decides each record's index.
        /// </summary>
        public Object[] file; //all assets loaded from the folder mentioned above
        /// <summary>
        /// Object whose MeshRenderer receives Material assets; the sound handler passes null here
        /// and sends AudioClip assets to the main camera's AudioSource instead.
        /// </summary>
        private GameObject go; //gameobject mentioned with Item

        /// <summary>
        /// After the constructor this holds at least as many records as file has assets.
        /// </summary>
        private List<Item> items;

        public int index;
        public int savedIndex;
        /// <summary>
        /// Equals file.Length - 1; with 8 assets it is 7, and stepping wraps between 0 and 7.
        /// </summary>
        public int lastIndex;

        /// <summary>
        /// Loads the assets and records, reconciles the two, restores the saved pick and applies it
        /// at once, so saved choices show as soon as the handlers are built.
        /// </summary>
        public ItemHandler(string folder, GameObject g)
        {
            this.folder = folder;
            go = g;
            file = Resources.LoadAll(folder);

            // Three cases follow: no saved records, fewer records than assets, or at least as many
            // records as assets.
            Item[] it = Data.LoadObjectArray<Item>(folder, "dat");
            if (it == null)
            {
                // No saved records for this folder yet: one record is built per asset and the
                // array is saved right away.
                it = new Item[file.Length];
                for (int i = 0; i < file.Length; i++)
                {
                    int underscore = file[i].name.IndexOf("_");
                    it[i] = new Item();
                    it[i].index = i;//Index of Item
                    // Asset names are parsed as two leading characters, then the display name up
                    // to the first underscore, then the rarity after it. For "t_Oak_rare" with
                    // underscore = 5 that gives name Substring(2, 3) = "Oak". A name with no
                    // underscore gives underscore = -1, and Substring then throws.
                    it[i].name = file[i].name.Substring(2, underscore - 2);
                    // The rarity is everything after the first underscore. With length 10 and
                    // underscore = 5 that is rarityLength = 4 characters, which gives "rare".
                    int rarityLength = (file[i].name.Length - underscore) - 1;

                    it[i].rarity = file[i].name.Substring(underscore + 1, rarityLength);

                    // The first asset is owned from the start, so each category has a usable
                    // default.
                    if (i == 0)
                    {
                        it[i].isOwned = true;
                    }
                }
                Data.SaveObjectArray<Item>(folder, it, "dat");
                items = new List<Item>(it);
            }
            else if (it.Length < file.Length)
            {
                // Assets were added after the records were saved. Old records keep their
                // ownership, and only positions from it.Length on get new unowned records; with 5
                // records and 7 assets, records 5 and 6 are created.
                items = new List<Item>(it);
                for (int i = it.Length; i < file.Length; i++)
                {
                    int underscore = file[i].name.IndexOf("_");
                    Item item = new Item();
                    item.index = i;//Index of Item
                    item.name = file[i].name.Substring(2, underscore - 2);
                    int rarityLength = (file[i].name.Length - underscore) - 1;

                    item.rarity = file[i].name.Substring(underscore + 1, rarityLength);
                    items.Add(item);
                }
                Data.SaveObjectArray<Item>(folder, items.ToArray(), "dat");
            }
            else
            {
                // Saved records are used as they are; any records beyond the asset count are never
                // reached by stepping or lootbox draws, which stay within lastIndex.
                items = new List<Item>(it);
            }

            lastIndex = file.Length - 1;

            // A missing key falls back to 0, the default owned item.
            if(Data.LoadObject(folder+" index","dat")!=null)
            {
                savedIndex= (int)Data.LoadObject(folder + " index", "dat");
            }
            else
            {
                savedIndex = 0;
            }
            index = savedIndex;
            // A saved index can outlive assets that were removed; with 4 assets, a saved 6 resets
            // to 0.
            if (index >= file.Length)
                index = savedIndex = 0;

            // GetType is compared exactly, so subclasses don't match, and assets of any other type
            // are loaded but never applied.
            if (file[index].GetType() == typeof(Material))
            {
                if (go != null)
                {
                    go.GetComponent<MeshRenderer>().material = (Material)(file[index]);
                }

            }
            else if (file[index].GetType() == typeof(AudioClip))
            {
                // A sound pick starts playing right away on the main camera's AudioSource.
                Camera.main.GetComponent<AudioSource>().clip = (AudioClip)(file[index]);
                Camera.main.GetComponent<AudioSource>().Play();
            }


            Sort();
        }

        private void Sort()
        {
        }

        /// <summary>
        /// Steps forward with wrap-around and shows the new asset whether it is owned or not,
        /// returning true only when it is owned. An owned step is saved at once as the selection.
        /// An unowned step sets isLocked and leaves savedIndex alone, so CheckLockedState can
        /// revert to it.
        /// </summary>
        public bool ChangeTextureUp()
        {
            // With lastIndex 7, a step from index 7 wraps to 0.
            if (index < lastIndex)
                index++;
            else
            {
                index = 0;
            }

            if (file[index].GetType() == typeof(Material))
            {
                go.GetComponent<MeshRenderer>().material = (Material)(file[index]);
            }
            else if (file[index].GetType() == typeof(AudioClip))
            {
                Camera.main.GetComponent<AudioSource>().clip = (AudioClip)(file[index]);
                Camera.main.GetComponent<AudioSource>().Play();
            }

            // Ownership is read from items, not file, which is why the two lists must line up by
            // position.
            if (items[index].isOwned == false)
            {
                isLocked = true;
                return false;
            }
            else
            {
                savedIndex = index;
                Data.SaveObject(folder + " index", index, "dat");
                isLocked = false;
                return true;
            }
        }

        /// <summary>
        /// Mirror of ChangeTextureUp that steps backward; from 0 it wraps to lastIndex.
        /// </summary>
        public bool ChangeTextureDown()
        {
            if (index > 0)
                index--;
            else
            {
                index = lastIndex;
            }

            if (file[index].GetType() == typeof(Material))
            {
                go.GetComponent<MeshRenderer>().material = (Material)(file[index]);
            }
            else if (file[index].GetType() == typeof(AudioClip))
            {
                Camera.main.GetComponent<AudioSource>().clip = (AudioClip)(file[index]);
                Camera.main.GetComponent<AudioSource>().Play();
            }
            if (items[index].isOwned == false)
            {

                isLocked = true;
                return false;
            }
            else
            {
                savedIndex = index;
                Data.SaveObject(folder + " index", index, "dat");
                isLocked = false;
                return true;
            }


        }

        /// <summary>
        /// Draws random positions until one holds an unowned item of the given rarity, marks it
        /// owned without selecting it, and returns it. Draws are independent, so a position can
        /// repeat. After more than 5000 draws with no match it returns null, which is the result
        /// when every item of that rarity is owned or none exists. The rarity test is exact and
        /// case-sensitive, unlike the ToUpper checks in the UI methods.
        /// </summary>
        public Item RandomizeLootboxItem(string rarity)
        {
            // Random.Range with int arguments excludes the upper bound, so lastIndex + 1 covers
            // positions 0 through lastIndex.
            int r = Random.Range(0, lastIndex + 1);
            int loopCount = 0;
            Item item = null;
            while (item == null)
            {
                if (loopCount > 5000)
                {
                    return null;
                }
                if (items[r].rarity != rarity || items[r].isOwned)
                {
                    r = Random.Range(0, lastIndex + 1);
                }
                else
                {
                    item = items[r];


                    // select false saves the records but leaves the current preview and saved pick
                    // untouched.
                    Unlock(r, false);

                }

                loopCount++;

            }
            return item;
        }

        /// <summary>
        /// Record of the previewed asset, which may be unowned.
        /// </summary>
        public Item SelectedItem()
        {

            return items[index];
        }

        /// <summary>
        /// id is a position in items and is not range-checked here.
        /// </summary>
        public Item ItemById(int id)
        {

            return items[id];
        }

        /// <summary>
        /// Marks an item owned and saves every record. With select true it also makes the item the
        /// saved pick and applies its asset, which is how a purchase ends a locked preview.
        /// </summary>
        public void Unlock(int id,bool select=false)
        {
            items[id].isOwned = true;
            
            Data.SaveObjectArray<Item>(folder, items.ToArray(), "dat");
            if (select)
            {
                index = id;
                savedIndex = index;
                Data.SaveObject(folder + " index", index, "dat");
                if (file[index].GetType() == typeof(Material))
                {
                    go.GetComponent<MeshRenderer>().material = (Material)(file[index]);
                }
                else if (file[index].GetType() == typeof(AudioClip))
                {
                    Camera.main.GetComponent<AudioSource>().clip = (AudioClip)(file[index]);
                    Camera.main.GetComponent<AudioSource>().Play();
                }

            }

        }

        /// <summary>
        /// Reverts a locked preview to the last saved asset and selects it again. The type is
        /// checked on the preview asset but the saved asset is the one applied.
        /// </summary>
        public void CheckLockedState()
        {

            if (isLocked)
            {
                if (file[index].GetType() == typeof(Material))
                {
                    go.GetComponent<MeshRenderer>().material = (Material)(file[savedIndex]);

                }
                else if (file[index].GetType() == typeof(AudioClip))
                {
                    Camera.main.GetComponent<AudioSource>().clip = (AudioClip)(file[savedIndex]);
                    Camera.main.GetComponent<AudioSource>().Play();
                }
                // index is set back to the saved pick so the next step continues from it.
                index = savedIndex;
            }
            isLocked = false;
        }

    }


    /// <summary>
    /// Built in LoadValues in the order table, wall, floor, ball, cup, sound.
    /// </summary>
    public static ItemHandler texturesTable;
    public static ItemHandler texturesBall;
    public static ItemHandler texturesWall;
    public static ItemHandler texturesFloor;
    public static ItemHandler texturesCup;
    public static ItemHandler audios;

    public Material pongBlack;

    /// <summary>
    /// This is the handler that Buy and UpdateBuyButton act on. It must match the dropdown entry,
    /// and OnDropdownValueChange keeps the two in step.
    /// </summary>
    private static ItemHandler selected;
    /// <summary>
    /// The selected entry picks the category: 0 table, 1 ball, 2 floor, 3 wall, 4 cup, 5 audio.
    /// </summary>
    public Dropdown dropdown;
    public GameObject table;
    public GameObject ball;
    public GameObject walls;
    public GameObject floor;
    public GameObject cup;

    /// <summary>
    /// Sideways start offset of the preview ball. UpClick starts it at -ballOffset on x and
    /// DownClick at +ballOffset, and Update then glides it back to the display point.
    /// </summary>
    public float ballOffset=0.2f;
    /// <summary>
    /// Passed to Tools.MoveSmoothlyToVector every frame.
    /// </summary>
    public float ballSpeed=0.3f;


    /// <summary>
    /// Copy of the ball shown while the ball entry is selected; otherwise it is destroyed.
    /// </summary>
    GameObject ball_temp;

    Text selectedObject;
    Text rarityText;
    Text priceText;

    Button buyButton;
    public GameObject lockedIcon;

    public GameObject ballCustomizationPosition;
    public GameObject dropDownObject;
    public GameObject bottomBar;
    public GameObject buttonLeft;
    public GameObject buttonRight;

    /// <summary>
    /// Dropdown labels, in the same order as the category numbers checked in UpClick, DownClick and
    /// OnDropdownValueChange.
    /// </summary>
    public string[] objectNames;


    public Camera cam;

    int lastBallIndex;
    /// <summary>
    /// Price of the previewed item. The Update*UI methods write it, and UpdateBuyButton, ShowPopup
    /// and Buy read it. When a rarity matches none of the four names it keeps its previous value.
    /// </summary>
    int currentPrice;

    private void Awake()
    {
        LoadValues();

    }

    /// <summary>
    /// Moves the preview ball toward the display point every frame and turns it 50 degrees per
    /// second about its forward axis.
    /// </summary>
    private void Update()
    {
        if (ball_temp!=null)
        {
            ball_temp.transform.position = Tools.MoveSmoothlyToVector(ball_temp.transform.position, ballCustomizationPosition.transform.position, ballSpeed);

            ball_temp.transform.Rotate(Vector3.forward, 50*Time.deltaTime);
        }



    }

    /// <summary>
    /// Builds all six handlers, and each one applies its saved pick to the scene. The dropdown,
    /// bottom bar labels and buy button are set up only outside trick games.
    /// </summary>
    private void LoadValues()
    {
        dropdown.ClearOptions();

        if (State.isTrickGame == false)
        {
            GetComponent<Cups>().MakeCups(0);
        }

        texturesTable = new ItemHandler("Table Textures", table);
        texturesWall = new ItemHandler("Wall Textures", walls);
        texturesFloor = new ItemHandler("Floor Textures", floor);
        texturesBall = new ItemHandler("Ball Textures", ball);
        texturesCup = new ItemHandler("Cup Textures", cup);
        // The sound handler has no target object.
        audios = new ItemHandler("Sound Files", null);


        if (State.isTrickGame==false)
        {
            lastBallIndex = texturesBall.index;
            List<string> list = new List<string>();
            for(int i=0;i< objectNames.Length; i++)
            {
                list.Add(objectNames[i]);
            }

            dropdown.AddOptions(list);
            // The listener is added only here, so outside trick games OnDropdownValueChange never
            // runs.
            dropdown.onValueChanged.AddListener(OnDropdownValueChange);

            // Transform.Find returns null for a missing path, and the GetComponent call on it then
            // throws.
            rarityText = bottomBar.transform.Find("info_bar/rarity").GetComponent<Text>();
            priceText = bottomBar.transform.Find("info_bar/cost").GetComponent<Text>();

            selectedObject = bottomBar.transform.Find("info_bar/title").GetComponent<Text>();
            buyButton = bottomBar.transform.Find("info_bar/Button").GetComponent<Button>();

            if (texturesTable != null)
            {
                // UpdateTableUI sets currentPrice before UpdateBuyButton reads it.
                UpdateTableUI();
                selected = texturesTable;

            }

            UpdateBuyButton();
        }
        
    }

    /// <summary>
    /// Reverts every category left on an unowned preview to its saved pick and hides the locked
    /// icon, so no locked asset stays shown after the entry changes.
    /// </summary>
    public void ChangeBackSavedValues()
    {

        lockedIcon.SetActive(false);
        if (texturesTable.isLocked)
            texturesTable.CheckLockedState();
        if (texturesFloor.isLocked)
            texturesFloor.CheckLockedState();
        if (texturesWall.isLocked)
            texturesWall.CheckLockedState();
        if (texturesCup.isLocked)
            texturesCup.CheckLockedState();
        if (texturesBall.isLocked)
            texturesBall.CheckLockedState();
        if (audios.isLocked)
            audios.CheckLockedState();

    }

    /// <summary>
    /// For the ball entry (value 1), replaces the preview with a fresh copy of ball without its
    /// Ball component, placed dir units along x from the display point so Update slides it in. For
    /// any other entry the preview is removed.
    /// </summary>
    void HandleBall(float dir = 0)
    {
        if (dropdown.value == 1)
        {
            if (ball_temp != null)
            {
                Destroy(ball_temp);
            }

            ball_temp = Instantiate(ball);
            Destroy(ball_temp.GetComponent<Ball>());

            ball_temp.transform.position = new Vector3(ballCustomizationPosition.transform.position.x+dir, ballCustomizationPosition.transform.position.y, ballCustomizationPosition.transform.position.z);
        }
        else if (dropdown.value != 1)
        {
            Destroy(ball_temp);
        }
    }

    /// <summary>
    /// Steps the current category forward, shows the locked icon when the step's result is false,
    /// and refreshes the labels. The buy button is updated last because it depends on the price the
    /// labels just set.
    /// </summary>
    public void UpClick()
    {

        if (dropdown.value == 0)
        {
            if (texturesTable.ChangeTextureUp() == true)
            {
                lockedIcon.SetActive(false);
            }
            else
                lockedIcon.SetActive(true);

            UpdateTableUI();

        }
        else if (dropdown.value == 1)
        {
            lastBallIndex = texturesBall.index;

            if (texturesBall.ChangeTextureUp() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);

            UpdateBallUI();
            // The new ball starts on the negative x side of the display point.
            HandleBall(-ballOffset);

        }
        else if (dropdown.value == 2)
        {

            if (texturesFloor.ChangeTextureUp() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);
            UpdateFloorUI();

        }
        else if (dropdown.value == 3)
        {
            if (texturesWall.ChangeTextureUp() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);
            UpdateWallUI();

        }
        else if (dropdown.value == 4)
        {
            if (texturesCup.ChangeTextureUp() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);
            UpdateCupUI();
            GetComponent<Cups>().MakeCups(10);
        }
        else if (dropdown.value == 5)
        {

            if (audios.ChangeTextureUp() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);

            UpdateAudioUI();
        }

        UpdateBuyButton();
    }

    /// <summary>
    /// Puts the buy button in one of three states: Owned (disabled), Not enough Caps (disabled) or
    /// Buy (enabled). RemoveAllListeners clears only listeners added from code, so handlers set in
    /// the Inspector stay attached.
    /// </summary>
    void UpdateBuyButton()
    {
        if (selected.SelectedItem().isOwned)
        {
            buyButton.onClick.RemoveAllListeners();
            buyButton.interactable = false;
            buyButton.GetComponentInChildren<Text>().text = "Owned";
        }
        else if (currentPrice > Currency.newAmount)
        {
            buyButton.onClick.RemoveAllListeners();
            buyButton.interactable = false;
            buyButton.GetComponentInChildren<Text>().text = "Not enough Caps";
        }
        else
        {
            buyButton.interactable = true;
            buyButton.onClick.RemoveAllListeners();
            buyButton.GetComponentInChildren<Text>().text = "Buy";
        }

    }

    public void ShowPopup()
    {
        // Buy is passed as the callback to run when the purchase is confirmed.
        GetComponent<Popup>().OpenPopup("Do you want to buy this item for " + currentPrice + " Caps?", Buy, null, false);
    }

    /// <summary>
    /// Unlocks and selects the previewed item of the selected handler, then charges currentPrice.
    /// The price is not checked here, so selected and currentPrice must already describe the same
    /// item, and the button state is what stops purchases that can't be afforded.
    /// </summary>
    public void Buy()
    {
        selected.Unlock(selected.index, true);
        lockedIcon.SetActive(false);
        Currency.instance.AddCaps(-currentPrice);
        UpdateBuyButton();
    }

    /// <summary>
    /// Maps rarity to price and colour, ignoring case: COMMON 20 cyan, RARE 80 orange, EPIC 150
    /// purple, LEGENDARY 300 yellow. Any other rarity leaves the price label and currentPrice as
    /// they were and shows the raw rarity in black.
    /// </summary>
    void UpdateTableUI()
    {
        string rarityColor = "black";

        selectedObject.text = texturesTable.SelectedItem().name;

        if (texturesTable.SelectedItem().rarity.ToUpper() == "COMMON")
        {
            currentPrice = 20;
            priceText.text = "<color=white>20</color>";
            rarityColor = "cyan";
        }
        else if (texturesTable.SelectedItem().rarity.ToUpper() == "RARE")
        {
            currentPrice = 80;
            priceText.text = "<color=white>80</color>";
            rarityColor = "orange";
        }
        else if (texturesTable.SelectedItem().rarity.ToUpper() == "EPIC")
        {
            currentPrice = 150;
            priceText.text = "<color=white>150</color>";
            rarityColor = "purple";
        }
        else if (texturesTable.SelectedItem().rarity.ToUpper() == "LEGENDARY")
        {
            currentPrice = 300;
            priceText.text = "<color=white>300</color>";
            rarityColor = "yellow";
        }

        rarityText.text = "<color=" + rarityColor + ">(" + texturesTable.SelectedItem().rarity + ")</color>";
    }

    /// <summary>
    /// Same rarity table as UpdateTableUI, applied to the ball handler.
    /// </summary>
    void UpdateBallUI()
    {

        string rarityColor = "black";

        selectedObject.text = texturesBall.SelectedItem().name;

        if (texturesBall.SelectedItem().rarity.ToUpper() == "COMMON")
        {
            currentPrice = 20;
            priceText.text = "<color=white>20</color>";
            rarityColor = "cyan";
        }
        else if (texturesBall.SelectedItem().rarity.ToUpper() == "RARE")
        {
            currentPrice = 80;
            priceText.text = "<color=white>80</color>";
            rarityColor = "orange";
        }
        else if (texturesBall.SelectedItem().rarity.ToUpper() == "EPIC")
        {
            currentPrice = 150;
            priceText.text = "<color=white>150</color>";
            rarityColor = "purple";
        }
        else if (texturesBall.SelectedItem().rarity.ToUpper() == "LEGENDARY")
        {
            currentPrice = 300;
            priceText.text = "<color=white>300</color>";
            rarityColor = "yellow";
        }

        rarityText.text = "<color=" + rarityColor + ">(" + texturesBall.SelectedItem().rarity + ")</color>";
    }

    /// <summary>
    /// Same rarity table as UpdateTableUI, applied to the wall handler.
    /// </summary>
    void UpdateWallUI()
    {
        string rarityColor = "black";

        selectedObject.text = texturesWall.SelectedItem().name;
        // The walls and floor tilt the customize camera to 15 and 55 degrees, and
        // OnDropdownValueChange resets it to 30 on every entry change.
        GetComponent<CameraPositionController>().customizePosition.transform.localEulerAngles = new Vector3(15, 0, 0);

        if (texturesWall.SelectedItem().rarity.ToUpper() == "COMMON")
        {
            priceText.text = "<color=white>20</color>";
            rarityColor = "cyan";
            currentPrice = 20;
        }
        else if (texturesWall.SelectedItem().rarity.ToUpper() == "RARE")
        {
            currentPrice = 80;
            priceText.text = "<color=white>80</color>";
            rarityColor = "orange";
        }
        else if (texturesWall.SelectedItem().rarity.ToUpper() == "EPIC")
        {
            currentPrice = 150;
            priceText.text = "<color=white>150</color>";
            rarityColor = "purple";
        }
        else if (texturesWall.SelectedItem().rarity.ToUpper() == "LEGENDARY")
        {
            currentPrice = 300;
            priceText.text = "<color=white>300</color>";
            rarityColor = "yellow";
        }

        rarityText.text = "<color=" + rarityColor + ">(" + texturesWall.SelectedItem().rarity + ")</color>";
    }

    /// <summary>
    /// Same rarity table as UpdateTableUI, applied to the floor handler.
    /// </summary>
    void UpdateFloorUI()
    {
        string rarityColor = "black";
        GetComponent<CameraPositionController>().customizePosition.transform.localEulerAngles = new Vector3(55,0,0);
        selectedObject.text = texturesFloor.SelectedItem().name;
        if (texturesFloor.SelectedItem().rarity.ToUpper() == "COMMON")
        {
            currentPrice = 20;
            priceText.text = "<color=white>20</color>";
            rarityColor = "cyan";
        }
        else if (texturesFloor.SelectedItem().rarity.ToUpper() == "RARE")
        {
            currentPrice = 80;
            priceText.text = "<color=white>80</color>";
            rarityColor = "orange";
        }
        else if (texturesFloor.SelectedItem().rarity.ToUpper() == "EPIC")
        {
            currentPrice = 150;
            priceText.text = "<color=white>150</color>";
            rarityColor = "purple";
        }
        else if (texturesFloor.SelectedItem().rarity.ToUpper() == "LEGENDARY")
        {
            currentPrice = 300;
            priceText.text = "<color=white>300</color>";
            rarityColor = "yellow";
        }

        rarityText.text = "<color=" + rarityColor + ">(" + texturesFloor.SelectedItem().rarity + ")</color>";
    }

    /// <summary>
    /// Same rarity table as UpdateTableUI, applied to the cup handler.
    /// </summary>
    void UpdateCupUI()
    {
        string rarityColor = "black";

        selectedObject.text = texturesCup.SelectedItem().name;

        if (texturesCup.SelectedItem().rarity.ToUpper() == "COMMON")
        {
            currentPrice = 20;
            priceText.text = "<color=white>20</color>";
            rarityColor = "cyan";
        }
        else if (texturesCup.SelectedItem().rarity.ToUpper() == "RARE")
        {
            currentPrice = 80;
            priceText.text = "<color=white>80</color>";
            rarityColor = "orange";
        }
        else if (texturesCup.SelectedItem().rarity.ToUpper() == "EPIC")
        {
            currentPrice = 150;
            priceText.text = "<color=white>150</color>";
            rarityColor = "purple";
        }
        else if (texturesCup.SelectedItem().rarity.ToUpper() == "LEGENDARY")
        {
            currentPrice = 300;
            priceText.text = "<color=white>300</color>";
            rarityColor = "yellow";
        }
        rarityText.text = "<color=" + rarityColor + ">(" + texturesCup.SelectedItem().rarity + ")</color>";
    }

    /// <summary>
    /// Same rarity table as UpdateTableUI, applied to the sound handler.
    /// </summary>
    void UpdateAudioUI()
    {
        string rarityColor = "black";
        selectedObject.text = audios.SelectedItem().name;
        if (audios.SelectedItem().rarity.ToUpper() == "COMMON")
        {
            currentPrice = 20;
            priceText.text = "<color=white>20</color>";
            rarityColor = "cyan";
        }
        else if (audios.SelectedItem().rarity.ToUpper() == "RARE")
        {
            currentPrice = 80;
            priceText.text = "<color=white>80</color>";
            rarityColor = "orange";
        }
        else if (audios.SelectedItem().rarity.ToUpper() == "EPIC")
        {
            currentPrice = 150;
            priceText.text = "<color=white>150</color>";
            rarityColor = "purple";
        }
        else if (audios.SelectedItem().rarity.ToUpper() == "LEGENDARY")
        {
            currentPrice = 300;
            priceText.text = "<color=white>300</color>";
            rarityColor = "yellow";
        }

        rarityText.text = "<color=" + rarityColor + ">(" + audios.SelectedItem().rarity + ")</color>";
    }

    /// <summary>
    /// Mirror of UpClick that steps backward; here the preview ball starts at +ballOffset on x.
    /// </summary>
    public void DownClick()
    {
        if (dropdown.value == 0)
        {
            if (texturesTable.ChangeTextureDown() == true)
            {
                lockedIcon.SetActive(false);
            }
            else
                lockedIcon.SetActive(true);

            UpdateTableUI();

        }
        else if (dropdown.value == 1)
        {
            lastBallIndex = texturesBall.index;

            if (texturesBall.ChangeTextureDown() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);

            UpdateBallUI();
            HandleBall(ballOffset);

        }
        else if (dropdown.value == 2)
        {

            if (texturesFloor.ChangeTextureDown() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);
            UpdateFloorUI();

        }
        else if (dropdown.value == 3)
        {
            if (texturesWall.ChangeTextureDown() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);
            UpdateWallUI();

        }
        else if (dropdown.value == 4)
        {
            if (texturesCup.ChangeTextureDown() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);
            UpdateCupUI();
            // The cups are rebuilt after every cup step, just as in UpClick.
            GetComponent<Cups>().MakeCups(10);
        }
        else if (dropdown.value == 5)
        {

            if (audios.ChangeTextureDown() == true)
                lockedIcon.SetActive(false);
            else
                lockedIcon.SetActive(true);

            UpdateAudioUI();
        }

        UpdateBuyButton();
    }

    /// <summary>
    /// Slides in the four UI parts and replays the current entry through OnDropdownValueChange,
    /// which rebuilds the preview ball and refreshes the labels.
    /// </summary>
    public void ShowDropDown()
    {
        dropDownObject.GetComponent<MoveBackAndForth>().Show();
        bottomBar.GetComponent<MoveBackAndForth>().Show();
        buttonLeft.GetComponent<MoveBackAndForth>().Show();
        buttonRight.GetComponent<MoveBackAndForth>().Show();
        OnDropdownValueChange(dropdown.value);
    }

    /// <summary>
    /// Removes the preview ball and slides the UI out; it doesn't revert locked previews, which
    /// ChangeBackSavedValues does.
    /// </summary>
    public void HideDropDown()
    {
        if (ball_temp!=null)
        {
            Destroy(ball_temp);
        }
        dropDownObject.GetComponent<MoveBackAndForth>().Hide();
        bottomBar.GetComponent<MoveBackAndForth>().Hide();
        buttonLeft.GetComponent<MoveBackAndForth>().Hide();
        buttonRight.GetComponent<MoveBackAndForth>().Hide();
    }

    /// <summary>
    /// Runs on every entry change. It rebuilds or removes the preview ball, reverts all locked
    /// previews, and resets the camera tilt to 30. It then points selected at the new category and
    /// refreshes its labels before the buy button.
    /// </summary>
    private void OnDropdownValueChange(int value)
    {
        // Does nothing until LoadValues has built the handlers.
        if (texturesTable != null)
        {
            HandleBall();

            ChangeBackSavedValues();
            GetComponent<CameraPositionController>().customizePosition.transform.localEulerAngles = new Vector3(30, 0, 0);

            if (dropdown.value == 0)
            {
                
                UpdateTableUI();
                selected = texturesTable;

            }
            if (dropdown.value == 1)
            {
                selected = texturesBall;

                UpdateBallUI();
            }
            if (dropdown.value == 2)
            {
                selected = texturesFloor;
                UpdateFloorUI();
            }
            if (dropdown.value == 3)
            {
                selected = texturesWall;
                UpdateWallUI();
            }
            if (dropdown.value==4)
            {
                selected = texturesCup;
                UpdateCupUI();

            }
            if(dropdown.value ==5)
            {
                selected = audios;
                UpdateAudioUI();

            }
            UpdateBuyButton();
        }


    }

}
