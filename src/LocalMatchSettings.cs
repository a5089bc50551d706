using UnityEngine;
using UnityEngine.UI;

public class LocalMatchSettings : MonoBehaviour
{

    public Text textNumberOfThrows;
    public Slider sliderNumberOfThrows;
    public InputField name1;
    public InputField name2;

    public Text textNumberOfCups;
    public Slider sliderNumberOfCups;

    // Use this for initialization
    void Start()
    {
        // Every time this screen starts, the saved throw count goes back to 2, whatever the slider
        // shows.
        PlayerPrefs.SetInt("NUMBER_OF_THROWS", 2);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnNumberOfThrowsValueVhange()
    {
        textNumberOfThrows.text = sliderNumberOfThrows.value.ToString();
        // Parsing the float's text only works for whole-number slider values.
        PlayerPrefs.SetInt("NUMBER_OF_THROWS", int.Parse(sliderNumberOfThrows.value.ToString()));
    }


    public void OnNumberOfCupsValueChange()
    {
        // As the AI board's cups slider: the row count minus one, n rows giving n(n+1)/2 cups.
        int rows = Mathf.FloorToInt(sliderNumberOfCups.value) + 1;
        LocalMatch.Rules.cups = rows * (rows + 1) / 2;
        textNumberOfCups.text = LocalMatch.Rules.cups.ToString();
    }

    public void OnInput1Edit()
    {
        PlayerPrefs.SetString("PLAYER1", name1.text);
    }

    public void OnInput2Edit()
    {
        PlayerPrefs.SetString("PLAYER2", name2.text);
    }
}
