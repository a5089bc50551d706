/*
 * Shows, hides or toggles a dropdown panel and its button together through their MoveBackAndForth
 * components, so the two slide as a pair.
 */
using UnityEngine;

public class DropdownMenu : MonoBehaviour {
    public GameObject dropDown;
    public GameObject dropDownButton;
    // Use this for initialization
    void Start () {
      
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ToggleDropdown()
    {
        dropDown.GetComponent<MoveBackAndForth>().ToggleShowing();
        dropDownButton.GetComponent<MoveBackAndForth>().ToggleShowing();
    }

    public void HideDropdown()
    {

        dropDown.GetComponent<MoveBackAndForth>().Hide();
        dropDownButton.GetComponent<MoveBackAndForth>().Hide();
    }
}
