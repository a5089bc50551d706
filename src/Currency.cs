/*
 * Holds the player's caps balance in one persistent instance, loading it on Awake and starting at
 * 300 when nothing is saved. AddCaps raises the static target newAmount, saves it at once and
 * shows a signed popup. Update then moves the displayed caps.amount one unit per timer tick toward
 * the target and saves again when they meet.
 */
using UnityEngine;
using UnityEngine.UI;

public class Currency : MonoBehaviour{

    [System.Serializable]
    public class Caps {
        public int amount;
        public int dailyRewardGEt;
        public string asd;
    }

    public static Caps caps;
    public static Currency instance;
    private bool updateMoneyAmount;
    public Text textCaps;
    public static int newAmount;
    private int amountToAdd;
    public GameObject canvas;
    public GameObject addMoney;
    public AudioSource money;
    private Timeri t;

    private void Awake() {
        DontDestroyOnLoad(this.gameObject);
        caps = Data.LoadObject("caps", "dat") as Caps;

        // A newer instance replaces an older one, so the latest scene's text and audio references
        // are the ones used.
        if (instance != null) {
            Destroy(instance.gameObject);
        }
        instance = this;

        t = new Timeri();

        if(caps == null) {
            caps = new Caps();
            caps.amount = 300;
            newAmount = caps.amount;
        } else {
            newAmount = caps.amount;
        }
        textCaps.text = "<color=yellow>" + caps.amount.ToString() + "</color>";
    }

    private void Update() {
        if (updateMoneyAmount) {
            UpdateMoneyAmount();
        }
    }

    private void UpdateMoneyAmount() {
        // Moves one unit each time t.IsTime(0.01f) reports true, so a change of 100 takes 100 such
        // ticks.
        if (t.IsTime(0.01f)) {
            if(newAmount > caps.amount) {
                caps.amount++;
            } else if(newAmount < caps.amount) {
                caps.amount--;
            }
            textCaps.text = "<color=yellow>" + caps.amount.ToString() + "</color>";
        }
        if (caps.amount == newAmount) {
            updateMoneyAmount = false;
            money.Stop();
            Data.SaveObject("caps", caps, "dat");
        }
    }

    private void UpdateMoneyAmountUI() {
        updateMoneyAmount = true;
    }

    public void AddCaps(int amount) {
        money.Play();
        money.volume = AudioSettings.effectVolume;
        // newAmount is the target; caps.amount catches up gradually, so the save below stores the
        // target, and a scene loaded before the animation ends still finds it.
        newAmount += amount;
        GameObject addedMoney = Instantiate(addMoney, canvas.transform);
        if (amount < 0) {
            // Negative amounts already carry their minus sign; zero shows as +0.
            addedMoney.GetComponent<Text>().text = "" + amount;
            addedMoney.GetComponent<Text>().color = Color.red;
        } else {
            addedMoney.GetComponent<Text>().text = "+" + amount;
        }
        addedMoney.GetComponent<Animation>().Play();
        amountToAdd = amount;

        // caps.amount is the displayed value the count-up starts from, so it is put back after the
        // target is saved.
        int shownAmount = caps.amount;
        caps.amount = newAmount;
        Data.SaveObject("caps", caps, "dat");
        caps.amount = shownAmount;

        UpdateMoneyAmountUI();
    }
}
