/*
 * Drives a single shared popup. Start makes this the static instance, hides the panel and finds
 * the prompt text and three buttons. OpenPopup must run after that. It shows the panel, disables
 * touch, and wires either yes/no or a single ok button. HidePopup closes the panel and re-enables
 * touch only during a match or practice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Popup : MonoBehaviour
{
    public GameObject popup;

    public static Popup instance;

    private delegate void yesMehtod(bool asd);

    private Popup.yesMehtod yesMeth;

    private Text textPrompt;

    private Button yes;
    private Button no;
    private Button ok;

    void Start()
    {

        // A newer Popup destroys the earlier instance's game object and takes over the static
        // reference.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;

        popup.SetActive(false);

        textPrompt = popup.transform.Find("popup/text_prompt").GetComponent<Text>();

        yes = popup.transform.Find("popup/button_yes").GetComponent<Button>();
        no = popup.transform.Find("popup/button_no").GetComponent<Button>();
        ok = popup.transform.Find("popup/button_ok").GetComponent<Button>();
    }

    public void OpenPopup(string header, UnityAction method, UnityAction methodNo = null, bool isOkBox = false)
    {
        popup.SetActive(true);
        textPrompt.text = header;

        Touch.DisableTouch();



        if (!isOkBox)
        {
            yes.gameObject.SetActive(true);
            no.gameObject.SetActive(true);
            ok.gameObject.SetActive(false);
            // Old listeners are removed so callbacks from earlier calls don't pile up. Yes runs
            // method and then hides, while no hides and then runs methodNo if one is given.
            yes.onClick.RemoveAllListeners();
            no.onClick.RemoveAllListeners();
            yes.onClick.AddListener(method);
            yes.onClick.AddListener(HidePopup);
            no.onClick.AddListener(HidePopup);
            if (methodNo != null)
            {
                no.onClick.AddListener(methodNo);
            }

        }
        else
        {
            yes.gameObject.SetActive(false);
            no.gameObject.SetActive(false);
            ok.gameObject.SetActive(true);
            // Here HidePopup runs before method, so a popup that method opens stays shown.
            ok.onClick.RemoveAllListeners();
            ok.onClick.AddListener(HidePopup);
            ok.onClick.AddListener(method);
        }

    }

    void HidePopup()
    {
        popup.SetActive(false);
        // Outside these modes, touch stays disabled after the popup closes.
        if (LocalMatch.isLocalMatch || AIMatch.isAIMatch || Practice.isPractice)
        {
            Touch.isEnabled = true;
        }
    }

}
