using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadingScreenManager : MonoBehaviour
{

    public Image progressBar;
    public Image progressBarOverlay;

    public Text precentage;

    public Text loading_text;

    private Timeri t;
    private Timeri t2;

    public string[] loadingTexts;

    void Start()
    {
        t = new Timeri();
        t2 = new Timeri();
        StartCoroutine(LoadYourAsyncScene());
        // The upper bound of Random.Range with ints is exclusive, so the index stays in range; an
        // empty array throws.
        loading_text.text = loadingTexts[Random.Range(0, loadingTexts.Length)] + "...";
    }

    void Update()
    {
        // Picks a new random text whenever t.IsTime(1.2f) reports true.
        if (t.IsTime(1.2f))
        {
            loading_text.text = loadingTexts[Random.Range(0, loadingTexts.Length)] + "...";
        }
    }

    IEnumerator LoadYourAsyncScene()
    {
        // The Application loads the Scene in the background at the same time as the current Scene.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Main Scene");
        //Wait until the last operation fully loads to return anything
        while (!asyncLoad.isDone)
        {
            // progress runs from 0 to 1, so it feeds fillAmount directly.
            progressBarOverlay.fillAmount = asyncLoad.progress;
            // Rounds up, so 0.421 shows as 43%.
            precentage.text = Mathf.CeilToInt(asyncLoad.progress * 100).ToString() + "%";

            yield return null;
        }
    }
}
