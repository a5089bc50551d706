/*
 * Shows popup messages one at a time through an animator "Show" state, queuing any that arrive
 * while one is showing. ShowText starts a message at once or appends it to the list, and Update
 * starts the oldest pending entry once the animator has left "Show". Other code reaches it through
 * the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupText : MonoBehaviour {
    Text popupText;

    public static PopupText instance;

    Animator animator;

    /// <summary>
    /// Set when a message starts, so calls in the frames before the animator reports "Show" still
    /// queue; Update clears it.
    /// </summary>
    bool isPlaying = false;

    List<Queue> list;

    // Use this for initialization
    void Start () {
        list = new List<Queue>();

        // A newer popup replaces the older one by destroying its object.
        if (instance != null)
            Destroy(instance.gameObject);

        instance = this;

        popupText = GetComponent<Text>();
        animator = GetComponentInParent<Animator>();
    }

    private void Update()
    {
        if (list.Count > 0)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Show") && !isPlaying)
            {
                ShowText(list[0].text, list[0].color, list[0].size);
                list.RemoveAt(0);
            }
            else
            {
                isPlaying = false;
            }

        }
        else
        {
            isPlaying = false;
        }
    }

    public void ShowText(string text, Color color, float size, bool overrideAll = false)
    {
        if (!overrideAll)
        {
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Show") && !isPlaying)
            {
                transform.localScale = new Vector3(size, size, size);
                popupText.color = color;
                popupText.text = text;
                animator.Play("Show");
                isPlaying = true;
            }
            else
            {
                Queue nextText = new Queue();
                nextText.text = text;
                nextText.color = color;
                nextText.size = size;
                list.Add(nextText);
            }
        }
        else
        {
            // Dropping pending messages and restarting the state at time 0 makes this message
            // replace whatever is showing.
            list.Clear();
            transform.localScale = new Vector3(size, size, size);
            popupText.color = color;
            popupText.text = text;
            animator.Play("Show", -1, 0f);
            isPlaying = true;
        }


    }

    public void Test()
    {
        // The first call plays and sets isPlaying, so the next two are queued and shown in order.
        ShowText("Testi1", Color.blue, 1.4f);
        ShowText("Testi2", Color.blue, 1.4f);
        ShowText("Testi3", Color.blue, 1.4f);
    }
}
