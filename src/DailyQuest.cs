/*
 * Runs a daily challenge where each cup hit raises a counter, and reaching 15 × level hits grants
 * a lootbox and raises the level. The counter and level are kept in PlayerPrefs and reset on a new
 * calendar day. Score is the static entry point for hits, CheckScore runs every frame to give
 * rewards and refresh the popup text, and the popup stays up for ShowTime seconds after PeakShow,
 * or between Show and Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyQuest : MonoBehaviour {

    public Text headerText;
    private Text textProgress;
    private Text textReward;

    static MoveBackAndForth popup;

    static int firstReward = 15;
    static int count = 1;
    public static int cupCount = 0;

    static bool isNotified;
    static bool isShowing;

    public static bool isShown;

    private Timeri t;

    public int ShowTime=3;

    public static DailyQuest Instance;

    // Use this for initialization
    void Start () {

        popup = GetComponent<MoveBackAndForth>();
        t = new Timeri();

        textProgress=popup.transform.GetChild(0).Find("text_activity").GetComponent<Text>();
        textReward = popup.transform.GetChild(0).Find("text_bottom").GetComponent<Text>();
        cupCount=PlayerPrefs.GetInt("quest_cups", 0);
        count = PlayerPrefs.GetInt("quest_count", 1);
        // Days are compared as yyyy-MM-dd strings; a missing key defaults to today, so the first
        // run doesn't reset.
        string today = System.DateTime.Today.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString("quest_day", today) != today)
        {
            DayChanged();
        }
        PlayerPrefs.SetString("quest_day", today);


    }
	
	// Update is called once per frame
	void Update () {
		
        if(isShowing && t.IsTime(ShowTime))
        {
            popup.Hide();
            isShowing = false;
        }
        CheckScore();

    }

    public void CheckScore()
    {
       // A reward also needs room for another lootbox, so fewer than 3 must be held; at level 2
       // the target is 30 hits.
       if(cupCount>=firstReward*count && LootBoxManager.lootboxes.Count < 3)
        {
            cupCount = 0;
            Camera.main.transform.parent.GetComponent<LootBox>().RandomizeLootBox();
            PlayerPrefs.SetInt("quest_cups", cupCount);
            count++;
            PlayerPrefs.SetInt("quest_count", count);
        }
      
        if(isShown)
        {
            headerText.text = "Daily Challenge Level " + count;
            textReward.text = "HIT " + (firstReward*count) + " CUPS TO GAIN A LOOT BOX.";
            textProgress.text = cupCount + "/" + (firstReward*count);
        }

        if(isShown && LootBoxManager.lootboxes.Count>=3 )
        {
            textReward.text = "OPEN LOOTBOX TO MAKE ROOM FOR ANOTHER!";
        }
    }

    /// <summary>
    /// Holds the count one below the target once it reaches or passes it while the lootboxes are
    /// full. At level 1 with 3 lootboxes the count stays at 14, and CheckScore gives the reward
    /// once there is room.
    /// </summary>
    public static void Score()
    {
        cupCount++;
        PlayerPrefs.SetInt("quest_cups", cupCount);
        if(LootBoxManager.lootboxes.Count<3 && cupCount <=(firstReward * count))
        {
        }
        else if(cupCount >= firstReward*count)
        {
            cupCount = (firstReward * count)-1 ;
            PlayerPrefs.SetInt("quest_cups", cupCount);
            if(isNotified==false)
            {
                isNotified = true;
            }
        }
    }

   public void PeakShow()
    {
        popup.Show();
        isShowing = true;
    }

    public static void Show()
    {
        isShown = true;
        popup.Show();
    }

    public static void Hide()
    {
        isShown = false;
        popup.Hide();
    }

    public static void DayChanged()
    {
        firstReward = 15;
        count = 1;
        cupCount = 0;
        PlayerPrefs.SetInt("quest_cups", 0);
        PlayerPrefs.SetInt("quest_count", count);
    }
}
